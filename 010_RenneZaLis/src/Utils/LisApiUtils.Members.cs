using System.Threading.Tasks;
using RenneZa.Lis.Net;

namespace RenneZa.Lis.Utils
{
    public partial class LisApiUtils
    {
        /// <summary>
        /// Matches (or, with isAdd false, unmatches) the request with the patient-list entry of the
        /// given number; a failed reply throws.
        /// </summary>
        public static async Task MatchApplyPatientList(string applyId, string no, string patNo, string remark, bool isAdd) => JsonHelper.Util.CheckRseponse(await LisClient.This.Request(nameof(LisApiUtils), nameof(MatchApplyPatientList), new
        {
            applyId = applyId,
            no = no,
            patNo = patNo,
            remark = remark,
            isAdd = isAdd
        }));
    }
}
