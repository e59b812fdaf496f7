using System.Collections.Generic;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// Code maps between the HIS and the insurance settlement list.
    /// </summary>
    public static class HisEnumUtility
    {
        /// <summary>
        /// HIS diagnosis kind (PatientDiagnosisRec.Type: "1" the main diagnosis, "2" the others) to the settlement list's
        /// diagnosis type; the caller sends "3" for a kind not listed. The codes are this build's choice.
        /// </summary>
        public static readonly Dictionary<string, string> HIS2YIBAO_DIAG_TYPE = new Dictionary<string, string>
        {
            ["1"] = "1",
            ["2"] = "2",
        };
    }
}
