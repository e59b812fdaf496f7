/*
 * Enumerates five column types, with values running from Text as 0 to BLOB as 4.
 */
using log4net;
using System;
using System.Data.SQLite;

namespace RenneZa.DB.SQLite
{
    #region SQLiteHelper

    public enum ColType
    {
        Text,
        DateTime,
        Integer,
        Decimal,
        BLOB

    }

    #endregion 
}
