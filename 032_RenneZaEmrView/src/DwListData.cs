using System.Collections.Generic;

namespace RenneZa.Emr.View
{
    /// <summary>The rows (cell texts) of a list inserted into a macro group (WDEmrView.InsertMacroList).</summary>
    public class DwListData : List<string[]>
    {
    }
}
