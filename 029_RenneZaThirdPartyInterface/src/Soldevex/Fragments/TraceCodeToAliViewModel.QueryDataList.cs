/*
 * Loads one patient's fee detail rows from the trace-code API into this view model's list, showing
 * a loading indicator and reporting the row count or the error in a message box.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client.Data;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    public partial class TraceCodeToAliViewModel : ListViewModel<dynamic>
    {
        public async Task QueryDataList(dynamic patient)
        {
            try
            {
                Loading?.Show(null);
                // The list is cleared first, so a null patient or a failed call leaves it empty
                // rather than showing the previous patient's rows.
                DataList = new List<dynamic>();
                if (patient != null)
                {
                    var aliPay = new Dictionary<string, object>();
                    aliPay.Add("zflsh", patient.czlsh);
                    aliPay.Add("ybjylsh", patient.ybjylsh);
                    aliPay.Add("dylsh", HisUtils.GetYbCode());
                    Paged<object> paged = await AliHealthTraceCodeApi.ListPatientFareDetail(aliPay, 99999, 0);
                    DataList = paged.DataList;
                    WdMessageBox.Alert(Messager, $"查询到({DataList.Count})条记录", IconType.Success, "提示");
                }
            }
            catch (System.Exception ex)
            {
                WdMessageBox.Alert($"查询遇到错误:{ex.Message}", "提示");
            }
            finally
            {
                // Runs after success or error alike, so the indicator is hidden even when the
                // query throws.
                Loading?.Hide();
            }
        }
    }
}
