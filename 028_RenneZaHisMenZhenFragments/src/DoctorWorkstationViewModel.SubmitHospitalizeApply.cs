using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Net.Http;
using RenneZa.Api.V2;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Enums;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.HisCache;
using RenneZa.His.MenZhen.Fragments.Model;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.ViewModel;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments {
    /// <summary>
    /// 门诊医生站，视图模型
    /// </summary>
    public partial class DoctorWorkstationViewModel : ListViewModel<object> {




#if false // another version's SubmitHospitalizeApply: nothing calls it; it names HisServiceUrl, As, StatReport, which no part has
        /// <summary>
        /// 提交住院申请
        /// </summary>
        public async void SubmitHospitalizeApply() {

            if (SelectedJiuZhenItem == null) {
                WdWinUtils.Alert("未选中病人！", "提示");
                return;
            }
            if (string.IsNullOrWhiteSpace(SelZhuYanDeptValue)) {
                WdWinUtils.Alert("请选择住院科室！", "提示");
                return;
            }
            // Deposit is optional. A blank value skips the format check and is sent unchanged.
            if (!string.IsNullOrWhiteSpace(Deposit)) {
                if (!NumberUtil.StrIsDecimal(Deposit)) {
                    WdWinUtils.Alert("预交金格式不正确！", "提示");
                    return;
                }
            }
            // Validation failures return before this, so the loading indicator only appears once a
            // request is made. The finally block hides it on every outcome.
            Loading.Show("正在提交..");
            try {

                string jiuZhenId = SelectedJiuZhenItem.JZID;

                // The apply time is sent as a long timestamp, not as a DateTime.
                var res = await ServiceRequestV2
                    .Post(HisServiceUrl.Not.Exists<MzJzRec>().On.PK)
                    .Json()
                    .Add("jiuZhenId", jiuZhenId)
                    .Add("zhuYanDept", SelZhuYanDeptValue)
                    .Add("deposit", Deposit)
                    .Add("enjoin", Enjoin)
                    .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .Add("applyTime", DateTimeUtil.DateTimeToLongTimeStamp(ApplyTime))
                    .Add("inWay", InWay)
                    .RequestAsync();
                if (res.Status) {
                    // After a successful submit the visit is reloaded, so the printed form uses
                    // the saved record with its case and diagnoses.
                    var res2 = await ServiceRequestV2
                        .Get(HisServiceUrl.Not.Exists<MzJzRec>().On.FindById)
                        .Arg("jiuZhenId",jiuZhenId)
                        .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                        .RequestAsync();

                    var data = res2.One<MzJzRec>(As.data);
                    var mzCase = res2.One<MzCaseRec>(As.mzCase);
                    var diagList = res2.List<MzDiagRecord>(As.diagList);
                    Dictionary<string, object> param = MzReportUtil.GetMzTyReportParam(data, mzCase, diagList);
                    ReportHelper.PrintThrow(HisModule.HisReport(this.ModuleId, StatReport.HospitalizeApply),param);
                    jiuZhenId = null;
                } else {
                    // Throwing sends a server rejection to the same alert as request or print
                    // errors.
                    throw new Exception(res.Message);
                }


            } catch (Exception ex) {
                WdWinUtils.Alert(ex.Message, "提示");
            } finally {
                Loading.Hide();
            }

        }
#endif


    }
}
