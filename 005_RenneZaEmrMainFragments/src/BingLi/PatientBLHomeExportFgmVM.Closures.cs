using System.Collections.Generic;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// The captured values the export's lambda holders read (SetCostDetail in .11).
        /// </summary>
        private sealed partial class ExportContext
        {
            /// <summary>The insurer's cost fields of one case, by code.</summary>
            public Dictionary<string, string> ybCostProperties;

            /// <summary>The export row being filled.</summary>
            public IDictionary<string, object> detail;
        }

        /// <summary>
        /// The captured totals of one case's cost summing (Add in .20).
        /// </summary>
        private sealed partial class CostSummary
        {
            public decimal cost;

            public decimal otherCost;

            public IDictionary<string, object> detail;
        }
    }
}
