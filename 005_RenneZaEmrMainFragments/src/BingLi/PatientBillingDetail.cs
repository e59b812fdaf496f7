using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// One billed patient of the export query: the patient's case sheet (JSON of a PatientCaseSheetPrint)
    /// and the patient's cost type.
    /// </summary>
    internal class PatientBillingDetail
    {
        public string Patient { get; set; }

        public string PatientCost { get; set; }

        /// <summary>
        /// One bill sum row of a settlement, as the server sends it (column name to value).
        /// </summary>
        public class Sum : Dictionary<string, object>
        {
        }

        /// <summary>
        /// The bill sums of the settlement the query names.
        /// </summary>
        public async Task<List<Sum>> GetSumList(Dictionary<string, object> query)
        {
            var result = await RenneZaCaller.CallApiWithTokenAsync(RenneZaApi.main, RenneZaApi.patientBillingSumList, query, "检索结算单汇总失败", true);
            return result.As<List<Sum>>() ?? new List<Sum>();
        }
    }

    /// <summary>
    /// One case document row of a billed patient, as the server sends it (column name to value).
    /// </summary>
    internal class PatientBillingDetailCase : Dictionary<string, object>
    {
    }

    /// <summary>
    /// The keys of a billed patient's case sheet the export reads.
    /// </summary>
    internal class PatientCaseSheetPrint
    {
        public string PKey { get; set; }

        public string PatientNo { get; set; }

        public long PatientId { get; set; }
    }
}
