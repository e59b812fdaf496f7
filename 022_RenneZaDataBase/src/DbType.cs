using System.Data;
using System.Runtime.CompilerServices;

namespace RenneZa.DataBase
{
    /// <summary>
    /// Hides System.Data.DbType here; member order fixes each value, None being 0.
    /// </summary>
    public enum DbType
    {
        None,
        SqlDb,
        OdbcDb,
        OrclDb,
        Oledb,
        SqlLiteDb,
        FireBird,
        // The names the connection-string callers use for the kinds above.
        SqlServer = SqlDb,
        Oracle = OrclDb,
        Access = Oledb,
    }
}
