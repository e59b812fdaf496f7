/*
 * Loads the tracing-code list for the selected Cost row: it clears YfTracingCodeDatas, returns
 * early unless the row and settings qualify, then requests YfTracingCode records from the "His"
 * service and stores the result.
 */
using System;
using RenneZa.Common.Fragments;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Common.Util;
using RenneZa.His.Models.Model;
using RenneZa.Controls;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public partial class PatientCostQueryFgmVM : ModalViewModel
    {
        async Task LoadYfTracingCodeData()
        {
            // Cleared first so any early return or failure leaves it null instead of holding data
            // from a previous row.
            YfTracingCodeDatas = null;
            try
            {
                if (Cost == null || !UseTracingCode || "".Equals(Cost.rbfy_fyxmdm)) return;
                long fyxmdm = Cost.rbfy_fyxmlb;
                if (fyxmdm == 0 || fyxmdm == 4) return;
                // The source lookup below needs SourceId for category 3 rows with a negative
                // Quantity, so such rows without one stop here.
                if (fyxmdm == 3 && Cost.Quantity < 0 && Cost.SourceId == null) return;
                var value = DynamicUtil.TryGetDynamicData(Cost, "mebm_mebm_id", "");
                if (value == null || string.IsNullOrEmpty(value + "")) return;
                // Example: category 3, Quantity -2, SourceId 57 gives sourceId 57 and switches
                // value to SourceTracingId; any other row sends 0 and keeps mebm_mebm_id.
                long sourceId = fyxmdm == 3 && Cost.Quantity < 0 ? Cost.SourceId : 0;
                if (sourceId != 0)
                    value = Cost.SourceTracingId;

                YfTracingCodeDatas = await ServiceRequestV2.Get("YfTracingCode.GetYfTracingCodeForPatient")
                    .Arg("YuanQuSheBei", ZhuYuanNo)
                    .Arg("ChargeCode", (string)Cost.zyfy_yppch)
                    .Arg("YourTracingCode", (string)Cost.ItemCode)
                    .Arg("YaoPinYuYongFa", (string)Cost.ItemSpec)
                    .Arg("YourFylb", sourceId)
                    .Arg("SelectTracing", (long)value)
                    .RequestList<YfTracingCode>("His");
            }
            catch (Exception woka)
            {
                // On failure the list stays null and the exception message is shown.
                WdMessageBox.Alert(woka.Message, "错误");
            }
        }
    }
}
