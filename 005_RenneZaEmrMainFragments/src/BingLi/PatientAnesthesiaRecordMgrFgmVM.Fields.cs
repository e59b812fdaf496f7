using System.Collections.Generic;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientAnesthesiaRecordMgrFgmVM
    {
        /// <summary>Backing field of SexMap (sex code to the text the printout shows).</summary>
        private Dictionary<object, object> byb;
    }
}
