/*
 * Gives a GuiZhou list view model its commands, builds insurance query parameter dictionaries from
 * a patient and a visit record, and loads cost, paging and tracing-code data from the service API.
 * Each API call is a chain of Get/Post, Validate200, OnSuccess/OnError and Execute, and its
 * results are written inside those callbacks. The shared view state is GridItemSource,
 * SelectedItem, IsLoading, ReUploadYiDianBtnContent and the "refresh" indexer entry. LoadData
 * picks the steps to run by index, and the tracing-code loaders either refill this grid or open a
 * new view model in a dialog.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel :
        ListViewModel<object>
    {
        /// <summary>
        /// Every access to these command properties builds a new ActionCommand around the named
        /// method, so no command instance or state is shared between two accesses.
        /// </summary>
        public ICommand CommandPage => new ActionCommand(SubmitAsync);

        public ICommand CancelCommand => new ActionCommand(ResetAsync);

        public ICommand RefreshPatientStatusCommand => new ActionCommand(ExportAsync);

        public ICommand DeleteTracingCodeCommand => new ActionCommand(PrintAsync);

        public ICommand DeleteSelectTracingCodeCommand => new ActionCommand(ImportAsync);

        public ICommand BindingTracingCodeCommand => new ActionCommand(ClearAsync);

        public ICommand SearchUploadTCCommand => new ActionCommand(SubmitRecord);

        #region ==辅助方法==
        /// <summary>
        /// Mostly fixed defaults; only "code" comes from the patient and "ss" from the record's
        /// enc_no. Both are dynamic lookups, so a missing member fails only at run time.
        /// </summary>
        private object BuildQuery3513Data(dynamic patient, dynamic rec)
        {
            var Data = new Dictionary<string, object>
            {
                {"adm_ord_no","" },
                { "status_code", null },
                {"code",patient.code },
                {"set_warn_flag",1 },
                {"mcc_code",999 },
                { "send_type", null },
                { "his_org_code", null },
                {"DAY_ACC_MCC","" },
                {"mi_type",1 },
                { "INHOS_DATE", null },
                {"jsoninfo","" },
                { "ss",rec.enc_no },
                { "OUTP_DATE", null },
                {"YBSF_LB",null },
                {"ZYLX",null },
            };

            return Data;
        }

        /// <summary>
        /// Returned as IDictionary, unlike the 3513 builder, which returns a plain object.
        /// </summary>
        private IDictionary<string, object> BuildQuery3511Data(dynamic patient, dynamic rec)
        {
            // The area code comes from the global His.Common.His.his cast to His. Dates use the
            // "yyyy-MM-dd HH:mm:ss" format, and the null-conditional leaves the value null when
            // the record has no date, e.g. OUTP_DATE null stays null. The record's enc_no goes
            // under "ss", REG_NO under "YY_REG_NO", and most other keys are sent as empty strings.
            var Data = new Dictionary<string, object>
            {
                 { "p_area_code", ((His.Common.His)His.Common.His.his).PointOrgCode },
                 { "status_code",rec.status_code },
                 { "send_type",rec.status },
                 { "INHOS_DATE",rec.INHOS_DATE?.ToString("yyyy-MM-dd HH:mm:ss") },
                 { "OUTP_DATE",rec.OUTP_DATE?.ToString("yyyy-MM-dd HH:mm:ss") },
                 { "yb_upd_comt","" },
                 { "ss",rec.enc_no },
                 { "se_ar_code","" },
                 { "mi_type","" },
                 { "PARNT_TYPE","" },
                 { "dept_code","" },
                 { "use_range","" },
                 {"YYLX","" },
                 {"IP_DOT_HAPI_NO","" },
                 {"LCP_SIGN","" },
                 {"BRSFSP","" },
                 { "CHILD_PATH",""},
                 {"YBSF_LB","" },
                 {"ZYLX","" },
                 {"jsoninfo","" },
                 { "his_org_code", patient.his_org_code },
                 { "IF_MERGE_PREG","" },
                 { "ENTRY_TIMES","" },
                 { "ENTRY_FLAG","" },
                 { "DISCH_DIAG_NAME","" },
                 { "FLEE_FLAG","" },
                 { "ISOUT_TAG","" },
                 { "DEPART_TIME_NP","" },
                 { "YY_REG_NO",rec.REG_NO },
                 { "HOSPITALIZATION_DAYS","" },
                 { "CIVILIZATION_FLAG","" },
                 { "DEPART_TIME","" },
                 { "EXT_FIELD_1","" },
                 { "EXT_FIELD_2","" },
                 { "EXT_FIELD_3","" },
                 { "EXT_FIELD_4","" },
                 { "EXT_FIELD_5","" },
                 { "EXT_FIELD_6","" },
                 { "EXT_FIELD_7","" },
                 { "EXT_FIELD_8","" },
                 {"NOTE_XZQH",rec.NOTE_XZQH },
                 { "code",patient.code },
            };

            return Data;
        }
        #endregion

        public ICommand ResetYbUploadCommand => new ActionCommand(ConfirmAsync);

        public ICommand FilterDrugCommand => new ActionCommand(LoadDrugKey);

        public ICommand SearchUploadCommand => new ActionCommand(SubmitRecordCatchingErrors);

        private async Task LoadData(int index)
        {
            // Indexes outside 1 to 5 fall through the switch and do nothing; the method awaits
            // nothing, so it finishes synchronously.
            switch (index)
            {
                // Runs the search-upload command, then the page command, then recolours the grid,
                // in that order.
                case 1:
                    SearchUploadCommand.Execute(null);
                    CommandPage.Execute(null);

                    ReSetGridColor();
                    break;
                // Indexes 2, 3 and 4 all just set the "refresh" entry to null.
                case 2:
                    this["refresh"] = null;

                    break;
                case 3:
                    this["refresh"] = null;

                    break;
                case 4:
                    this["refresh"] = null;

                    break;
                case 5:
                    ReSetGridColor();
                    
                    break;
            }
        }

        private async Task LoadPatientCostList(dynamic patient)
        {
            // IsLoading is cleared on every path below, the empty result, the normal result and
            // the error, so the busy state cannot stay set after a response.
            IsLoading = true;

            // Serializes the filter as JSON like {"patientId": id}, using the patient's "id"
            // entry.
            await API.Get("MainUi/GetClaimPatCostList?filter=" + JsonConvert.SerializeObject(new Dictionary<string, dynamic>()
            {
                { "patientId", patient["id"] },
            }))
            .Validate200()
            .OnSuccess(s =>
            {
                // With no cost rows there is nothing to match against, so the button falls back to
                // "上传".
                if (s.ResultData.Length == 0)
                {
                    ReUploadYiDianBtnContent = "上传";
                    IsLoading = false;
                    return;
                }

                var ordList = GridItemSource.Select(o => o["ORD_NO"]).ToList();

                // Groups the returned rows by their PAY_FEE_SER_NO text so grid order numbers can
                // be looked up directly.
                var byOrdDic = RenneZa.His.YiBao.Utils.ToListDictionaryBy(s.ResultData, o => o["PAY_FEE_SER_NO"].ToString());

                // Shows "重传" when any grid ORD_NO appears among the cost rows. Example: grid rows
                // "A1" and "B2" with a cost row keyed "B2" give "重传"; with no match the text is
                // "上传".
                ReUploadYiDianBtnContent = ordList.Any(o => byOrdDic.ContainsKey(o)) ? "重传" : "上传";

                IsLoading = false;
            })
            .OnError(s =>
            {
                ReUploadYiDianBtnContent = "上传";
                IsLoading = false;
            })
            .Execute();
        }

        public static async Task<Paged<dynamic>> ListPatientXiaoShouDetail(
            Dictionary<string, dynamic> data, int size, int page)
        {
            // Stays null when the request fails, because the error callback leaves it untouched,
            // so callers must check for null.
            Paged<dynamic> ret = null;

            // Sends the filter as JSON together with size and page as query parameters.
            await API.Get("MainUi/ListCost?" +
                        "filter=" + JsonConvert.SerializeObject(data) +
                        "&size=" + size +
                        "&page=" + page)
                    .Validate200()
                    .OnSuccess(r =>
                    {
                        ret = r.ResultData;
                    })
                    .OnError(e =>
                    {
                        // ignored
                    })
                    .Execute();

            return ret;
        }

        #region ==绑定追溯码==
        /// <summary>
        /// Queries the insurance service for tracing codes, then fetches the tracing details and
        /// shows them in a dialog grid. mzOrZy selects the business type from QRY_TRACINGCODE_MAP
        /// and also appears in the error text.
        /// </summary>
        private async static Task LoadTracingCode(string mzOrZy, dynamic rec)
        {
            var rec2 = rec;

            var rec3 = rec;

            // The three error callbacks differ only in how much detail they show: the first
            // reports dataX, the second the reason and description, and the third also the
            // message. The area code, the patient's his_org_code and a business type derived from
            // PARNT_TYPE complete the call.
            await YbApiNewClient.Yb_Query(BusinessTypeMap.QRY_TRACINGCODE_MAP[mzOrZy], BuildQuery3505Data(rec2["patient"], rec2), (dataX =>
            {
                Alert("获取追溯码列表发生错误：" + dataX);


            }), (failReason, failDesc) =>
            {
                Alert("获取追溯码："+ BusinessTypeMap.QRY_TRACINGCODE_MAP[mzOrZy] + "列表发生错误：" + failReason + "：" + failDesc);
            }, (failReason, failDesc, msg) =>
            {
                Alert("获取追溯码："+ BusinessTypeMap.QRY_TRACINGCODE_MAP[mzOrZy] + "列表发生错误：" + failReason + "：" + failDesc + ":msg:" + msg);
            }, OrgMap.SiAreaCode, rec2["patient"]["his_org_code"].ToString()
            , YbApiNewClient.ClaimMap.GetBusinessTypeByPARNT_TYPE(rec2["patient"]["PARNT_TYPE"].ToString()),
            c =>
            {
                // Runs on success and forwards the reply's "ss" value as the content to look up.
                API.Post("His/YiBao/GetTracingInfo", new Dictionary<string, object>
                {
                    {"content",  c["ss"]},

            }).Validate200()
                .OnSuccess(s =>
                {
                    // Shows the items in a grid built by a new GzOrgListViewModel rather than this
                    // one, and passes the original record along with them.
                    CommonCtrl.DicContentShow(new GzOrgListViewModel()
                        .CreateGrid<GzOrgListViewModel>("RefreshPatientGrid"), new
                        {
                            items = s.ResultData["items"],
                            rec = rec3
                        });

                })
                .OnError(s =>
                {
                    // Each entry in ExceptionMessage raises its own alert.
                    foreach (var kv in s.ExceptionMessage)
                    {
                        Alert("错误信息:" + kv.Value);

                    }
                })
                .Execute();
            });
        }

        private async Task LoadTracingCode(dynamic rec)
        {
            // Requests tracing info for the record's ss value with isNonEmr set to false.
            await API.Post("His/YiBao/GetTracingInfo", new Dictionary<string, dynamic>
            {
                { "content",rec.ss },
                {"isNonEmr",false }

            }).Validate200()
                .OnSuccess(s =>
                {
                    // Clears the grid before filling it, so the grid shows only the latest reply.
                    GridItemSource.Clear();

                    foreach (var item in s.ResultData["items"])
                    {
                        GridItemSource.Add(item);
                    }

                    // Selects the first row only when the reply has items; on an empty reply
                    // SelectedItem keeps its earlier value.
                    if (GridItemSource.Count > 0)
                    {
                        SelectedItem = GridItemSource[0];
                    }
                })
                .OnError(s =>
                {
                    foreach (var kv in s.ExceptionMessage)
                    {
                        Alert("错误信息:" + kv.Value);

                    }
                })
                .Execute();
        }
        #endregion

        private async Task ReUploadYiDian()
        {

            // Only resets the "refresh" entry, the same step LoadData uses for indexes 2 to 4.
            this["refresh"] = null;

        }
    }
}
