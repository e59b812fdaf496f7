using System;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Whether a patient kind names an outpatient: "MZ" in any case, as the page's rows hold it
        /// ("MZ"/"ZY", "Mz"/"Zy"); written from the Guizhou cost builder's caller.
        /// </summary>
        public static bool IsOutPatient(object patientKind)
        {
            return "MZ".Equals(patientKind?.ToString(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
