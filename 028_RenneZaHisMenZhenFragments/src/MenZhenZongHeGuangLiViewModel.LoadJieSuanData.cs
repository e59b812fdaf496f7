/*
 * Loads outpatient settlement summaries, the fee details of one settlement, and carries out
 * refunds for the selected settlement. Initial shows the loading indicator and awaits
 * LoadJieSuanData, which turns the filter properties into arguments for "mz.settSummary.list.v2".
 * It maps the rows into MzSettPatientInfoViewModel, fills display names on rows with a medical
 * type, and selects the first row. LoadMzSettlementDetail fills FareList for one settlement.
 * TuiFei runs permission and data checks, may call an invoice check, shows a RefundFgm dialog and,
 * on confirmation, awaits MzJieSuanRefund; errors are shown to the user through Messager or
 * WdWinUtils.Alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Common.Util;
using System.Windows;
using RenneZa.His.Models.Db;
using RenneZa.His.Common.Fragments;
using Newtonsoft.Json;
using RenneZa.His.YiBao;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Fragments {
    /// <summary>
    /// 门诊综合管理视图模型
    /// </summary>
    public partial class MenZhenZongHeGuangLiViewModel : RenneZa.Common.Fragments.ListViewModel<object> {

        /// <summary>
        /// 初始化
        /// </summary>
        internal protected async void Initial() {
            // Initial is async void, so an exception not caught here could not reach any caller;
            // the finally block hides the indicator on both success and failure.
            try {
                Loading.Show(null);

                await LoadJieSuanData();
            } catch (Exception ex) {
                Messager.Error(ex.Message);
            } finally {
                Loading.Hide();
            }
        }

        /// <summary>
        /// 加载结算数据
        /// </summary>
        /// <returns></returns>
        public async Task LoadJieSuanData() {
            // The query runs only when HisUtils.PDLimitDate returns true for StartTime to EndTime
            // with 182 as the limit. Otherwise nothing is requested and JieSuanList, FareList and
            // the selection keep their current values.
            if (HisUtils.PDLimitDate(StartTime, EndTime, 182, "查询结算记录限制范围")) {

                ServiceSql sql = new ServiceSql();

                // Each filter starts as an empty string and is sent even when empty; selector
                // index 0 leaves it empty.
                string brtype = "";
                if (SelBrlxIndex > 0) brtype = SelBrlxValue;


                //收费员
                string operatorId = "";
                // The operator id is sent only when both the display text and the id are
                // non-blank, so an id left over after the text was cleared is not sent; doctor and
                // department below follow the same rule.
                if (!string.IsNullOrWhiteSpace(Operator) && !string.IsNullOrWhiteSpace(OperatorId)) operatorId = OperatorId;


                //医生
                string doctor = "";
                if (!string.IsNullOrWhiteSpace(DoctorText) && !string.IsNullOrWhiteSpace(DoctorValue)) doctor = DoctorValue;


                //科室
                string deptCode = "";
                if (!string.IsNullOrWhiteSpace(DeptText) && !string.IsNullOrWhiteSpace(DeptValue)) deptCode = DeptValue;


                string status = "";
                // The status index is turned into a code: index 1 sends "0" and index 2 sends "1".
                // Any other index, including 0, sends an empty string.
                if (SelFeiYongStatusIndex > 0) {
                    if (SelFeiYongStatusIndex == 1) status = "0";//未结算
                    else if (SelFeiYongStatusIndex == 2) status = "1";//已结算
                }

                //缴费方式
                string payType = "";
                if (SelZhiFuTypeIndex > 0) payType = SelZhiFuTypeValue;


                string whereQueryKey = "";
                if (!string.IsNullOrWhiteSpace(QueryKey)) {
                    // The key is wrapped in % signs for a contains-style match, e.g. "ab" is sent
                    // as "%ab%"; a blank key stays empty.
                    whereQueryKey = $"%{QueryKey}%";
                }

                try {

                    // The request sends "from" as the fixed value 1 and reads the list from the
                    // "select" part of the response as one dictionary per row.
                    var result = await ServiceRequestV2.Get("mz.settSummary.list.v2")
                       .Arg("brtype", brtype)
                       .Arg("operatorId", operatorId)
                       .Arg("doctor", doctor)
                       .Arg("deptCode", deptCode)
                       .Arg("feiYongStatus", status)
                       .Arg("payType", payType)
                       .Arg("InsuType", InsuType)
                       .Arg("whereQueryKey", whereQueryKey)
                       .Arg("startTime", StartTime)
                       .Arg("endTime", EndTime)
                       .Arg("HospitalCode", His.Common.His.his.HospitalCode)
                       .Arg("AreaType", AreaType)
                       .Arg("from", 1)
                       .RequestList<Dictionary<string, dynamic>>("select");

                    // A null or empty result clears both JieSuanList and FareList, so the details
                    // of an earlier settlement are not left on screen.
                    if (result != null && result.Count > 0) {
                        // Column names are split on '_' to match the camel-case properties of
                        // MzSettPatientInfoViewModel.
                        JieSuanList = Renneza.Service.Client.Data.DbDataConvert.ParseCameCaseList<MzSettPatientInfoViewModel>(result, '_');

                        foreach (var item in JieSuanList) {
                            // Only rows with a non-zero MedicalTypeCode get derived names; other
                            // rows keep the values the conversion gave them. An AreaType outside 0
                            // to 3 leaves AreaTypeName unset.
                            if (item.MedicalTypeCode != 0) {
                                if (item.AreaType == 0) {
                                    item.AreaTypeName = "省内";
                                } else if (item.AreaType == 1) {
                                    item.AreaTypeName = "跨省";
                                } else if (item.AreaType == 2) {
                                    item.AreaTypeName = "港澳台";
                                } else if (item.AreaType == 3) {
                                    item.AreaTypeName = "境外";
                                }

                                // The short code and its four-digit form give the same name, e.g.
                                // "2" and "2010". "5" has no four-digit case here, and any
                                // unmatched code is shown as the raw code.
                                switch (item.YbInsuranceType) {
                                    case "1":
                                    case "1010":
                                        item.InsuTypeName = "职工基本医疗保险";
                                        break;
                                    case "2":
                                    case "2010":
                                        item.InsuTypeName = "城乡居民基本医疗保险";
                                        break;
                                    case "3":
                                    case "3010":
                                        item.InsuTypeName = "异地";
                                        break;
                                    case "4":
                                    case "4210":
                                        item.InsuTypeName = "工伤";
                                        break;
                                    case "5":
                                        item.InsuTypeName = "生育";
                                        break;
                                    default:
                                        item.InsuTypeName = item.YbInsuranceType;
                                        break;
                                }

                                // If RegTypeList is null or no entry's Guid matches RegType,
                                // RegTypeName becomes null.
                                var regType = RegTypeList?.FirstOrDefault(e => e.Guid == item.RegType);
                                item.RegTypeName = regType?.Name;
                            }
                        }

                        // The list is non-empty at this point, so index 0 exists.
                        SelJieSuanItem = JieSuanList[0];
                    } else {
                        JieSuanList = null;
                        FareList = null;
                    }

                } catch (Exception ex) {
                    Messager.Error(ex.Message);
                }
            }
        }

        /// <summary>
        /// 加载费用列表
        /// </summary>
        /// <param name="jieSuanItem">结算信息</param>
        internal protected async void LoadMzSettlementDetail(MzSettPatientInfoViewModel jieSuanItem) {
            // A null selection makes no request and leaves FareList as it is.
            if (jieSuanItem == null) return;

            try {
                Loading?.Show(null);

                string id = jieSuanItem.Id;
                //门诊特殊处理
                if (string.Equals(jieSuanItem.PrescriptStatus.ToString(), "1")) {
                    // For settled records the id has every "-" and lowercase "n" removed before
                    // the query. For example "ab-c-n1" becomes "abcn1" and then "abc1"; Replace is
                    // case-sensitive, so "N" is kept.
                    id = id.Replace("-", "").Replace("n", "");
                }

                this.FareList = await ServiceRequestV2.Get("mz.sett.detail.list")
                    .Arg("mainId", id)
                    .Arg("HospitalCode", His.Common.His.his.HospitalCode)
                    .RequestList<MzSettlementDetail>("select");
            } catch (Exception ex) {
                Messager.Error(ex.Message);
            } finally {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 退费
        /// </summary>
        internal protected async void TuiFei() {
            // The checks run in order: refund right, not an administrator, a row selected, status
            // "1", then the optional same-operator rule. Each failure warns and returns before the
            // loading indicator is shown.
            if (!RenneZa.His.Common.His.HaveRight(RenneZa.His.Common.HisSysRight.SYS_Right_5000000003)) {
                Messager.Warning("您无退费权限");
                return;
            }

            if (RenneZa.His.Common.His.IsHospitalAdmin) {
                Messager.Warning("不能使用管理员身份退费");
                return;
            }

            if (SelJieSuanItem == null) {
                Messager.Warning("请选中退费数据");
                return;
            }

            if (!SelJieSuanItem.PrescriptStatus.ToString().Equals("1")) {
                Messager.Warning("请选择已经结算的数据");
                return;
            }

            if (string.Equals(RenneZa.His.Common.HisModule.HisParam(this.ModuleId, RenneZa.His.Common.HisSysParam.SYS_PA_100029), "1")) {
                //禁止跨人退费
                if (!string.Equals(SelJieSuanItem.Operator, His.Common.His.his.HospitalCode + His.Common.His.his.UserAccount)) {
                    // When the operator rule is on, the stored Operator must equal the hospital
                    // code joined to the user account, e.g. "H01" + "u7" = "H01u7". The warning
                    // names the expected operator by looking it up in OperatorDict.
                    Messager.Warning($"系统禁止跨人退费，使用“{OperatorDict[SelJieSuanItem.Operator]}\"身份退费");
                    return;
                }
            }
            // Text values from the record and from the module parameters are converted to int,
            // with 0 passed as the default.
            int isFaDrug = RenneZa.Common.Util.NumberUtil.ToInt(SelJieSuanItem.IsFaDrug, 0);
            int refundSign = RenneZa.Common.Util.NumberUtil.ToInt(SelJieSuanItem.RefundSign, 0);//退费
            int electronicInvoiceAfterSetClinic = RenneZa.Common.Util.NumberUtil.ToInt(RenneZa.His.Common.HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100079), 0);//允许发票收费后，设置医疗电子发票
            int backYb = RenneZa.Common.Util.NumberUtil.ToInt(RenneZa.His.Common.HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100019), 0);//允许医保回退

            try {
                Loading?.Show(null);
                await Task.Delay(500);

                // The invoice check is skipped only when parameter 100079 is 1 and 100019 is not
                // 1; e.g. 100079=1 with 100019=0 skips it. The response is not read here; only an
                // exception stops the refund, and the outer finally still hides the indicator.
                if (electronicInvoiceAfterSetClinic != 1 || backYb == 1) {
                    //可能开发票
                    try {
                        var json2 = await ServiceRequestV2
                            .Post("mz.invoice.get.valid.electronic.invoices.v2")
                            .Json()
                            .Add("id", SelJieSuanItem.Id)
                            .Add("HospitalCode", His.Common.His.his.HospitalCode)
                            .RequestAsync();
                    } catch (Exception ex) {
                        RenneZa.His.Common.WdWinUtils.Alert(ex.Message, "提示");
                        return;
                    }
                }

                // The dialog text shows the patient, amount, current user and the current time,
                // and the record's PayType is passed as text for the dialog.
                var fgm = new RefundFgm($"您选择了对病人\"{SelJieSuanItem.PatientName}\"退 {SelJieSuanItem.TotalMoney} 元，经办人“{His.Common.His.his.UserName}”，时间：{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}", SelJieSuanItem.PayType.ToString());
                var dia = new FragmentDialogWindow(fgm);
                // ShowDialog returns a nullable bool; a false or null result ends the refund with
                // no further request.
                if (dia.ShowDialog() == true) {
                    var selPayType = fgm.ViewModel.SelPayType;
                    var remark = fgm.ViewModel.Remark;

                    try {
                        Loading?.Show();
                        await Task.Delay(500);
                        // The refund uses the pay type and remark chosen in the dialog. Any
                        // failure is rethrown to the outer catch and shown as an alert, and both
                        // finally blocks hide the indicator.
                        await MzJieSuanRefund(SelJieSuanItem, remark, selPayType);
                    } catch (Exception) {
                        throw;
                    } finally {
                        Loading?.Hide();
                    }

                }
            } catch (Exception ex) {
                RenneZa.His.Common.WdWinUtils.Alert(ex.Message, "提示");
            } finally {
                Loading?.Hide();
            }
        }
    }
}
