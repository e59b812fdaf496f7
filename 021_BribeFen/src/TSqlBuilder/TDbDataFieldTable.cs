/*
 * Table type for the data-field SQL builder; it adds nothing to TTable.
 */
#region

using Newtonsoft.Json;
using BribeFen.TDataWork.Model;

#endregion

namespace BribeFen.TSqlBuilder
{
    public class TDbDataFieldTable : TTable
    {
    }
}
