/*
 * Handles three outpatient settlement actions: reprinting the settlement receipt, refunding a
 * settlement, and insurance printouts. Printing checks that the prescription is settled, may let
 * the operator choose a new receipt number in a dialog, then fills a report parameter dictionary
 * for MzReportUtil. Refunding runs in a fixed order: electronic invoice undo, payment order
 * refund, insurance refund, then the server-side settlement undo with retries and a data reload.
 * The insurance print builds a YBMenZhenPatient and dispatches on a type string. All three share
 * the Loading indicator, the lookup dictionaries, IsNonlocalYb and the global His.his settings.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.ThirdParty.Interface.ElectronicInvoice;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Pay;
using Renneza.Service.Client;
using System.Data;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Util;
using RenneZa.DocView;
using RenneZa.Common;
using System.Runtime;
using RenneZa.His.MenZhen.Util;
using Newtonsoft.Json;
using RenneZa.Calling.Core.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenZongHeGuangLiViewModel : ListViewModel<Object>
    {
        #region 结算打印发票

        /// <summary>
        /// 结算打印发票
        /// </summary>
        /// <param name="jieSuanInfo"></param>
        public async void MzJieSuanPrint(MzSettPatientInfoViewModel jieSuanInfo, bool isPreview)
        {
            // The method is async void, so callers cannot await it or observe its exceptions;
            // every failure is caught here and shown as an alert.
            try
            {
                Loading?.Show();
                // Yields once after showing the loading indicator, so the rest of the method runs
                // as an awaited continuation.
                await Task.Delay(1);
                // Only a status whose string form is "1" counts as settled; any other value alerts
                // and returns, and the finally block still hides the loading indicator.
                if (!string.Equals(jieSuanInfo.PrescriptStatus.ToString(), "1"))
                {
                    WdWinUtils.Alert("此处方暂未结算", "自助机");
                    return;
                }

                var fpCode = jieSuanInfo.InvoiceNo;
                var jieSuanID = jieSuanInfo.Id;
                var updateFaPiaoCode = false;
                // The receipt dialog runs only when the settlement has an invoice number and
                // invoicing is enabled; otherwise fpCode keeps the stored number and
                // updateFaPiaoCode stays false.
                if (!String.IsNullOrWhiteSpace(fpCode) && RenneZa.His.Common.His.his.IsInvoiceEnable)
                {
                    var faPiaoFgm = new FaPiaoPrintFgm();
                    faPiaoFgm.ViewModel.PiaoJuTitle = "门诊收据";
                    faPiaoFgm.ViewModel.FaPiaoType = 1;
                    faPiaoFgm.ViewModel.OldPiaoJuNo = jieSuanInfo.InvoiceNo;
                    // Cancelling the dialog ends the print without output.
                    if (!new FragmentDialogWindow(faPiaoFgm).ShowDialog().GetValueOrDefault())
                    {
                        return;
                    }

                    if (faPiaoFgm.ViewModel.IsUseNewNo)
                    {
                        // The last argument is 1 when the stored invoice number contains '@' and 0
                        // otherwise; a false result from SaveNewFPcode stops the print before the
                        // global outpatient invoice code is changed.
                        if (!SaveNewFPcode(1, fpCode, faPiaoFgm.ViewModel.PiaoJuNo, faPiaoFgm.ViewModel.PiaoJuFaPiaoNo, jieSuanInfo.Id, jieSuanInfo.InvoiceNo.ToString().IndexOf('@') >= 0 ? 1 : 0))
                        {
                            return;
                        }

                        RenneZa.His.Common.His.his.MZInvoiceCode = faPiaoFgm.ViewModel.PiaoJuNo;
                    }

                    // Set whenever the dialog was confirmed, even when no new number was chosen,
                    // so fpCode always takes the dialog's PiaoJuNo on this path.
                    updateFaPiaoCode = true;
                    fpCode = faPiaoFgm.ViewModel.PiaoJuNo;
                }

                // SexDict, PatientCostTypeDcit and ZhiFuTypeDcit are indexed without the
                // ContainsKey guard used for KsDict and DoctorDict. A department missing from
                // KsDict prints its numeric id instead, and an unknown doctor prints empty.
                // chaobiaoguo01 carries the receipt number only when the dialog ran.
                var reportParam = new Dictionary<string, object>
                 {
                     {"jiesuanid",jieSuanInfo.Id},
                     {"registerid",jieSuanInfo.RegisterId},
                     {"name",jieSuanInfo.PatientName},
                     {"sex",SexDict[jieSuanInfo.PatientSex]},
                     {"age",jieSuanInfo.PatientAge},
                     {"totalmoney",jieSuanInfo.TotalMoney},
                     {"shishoumoney",jieSuanInfo.ShiShouMoney},
                     {"discountreduction",jieSuanInfo.DiscountReduction},
                     {"ybreimburse",jieSuanInfo.YbReimburse},
                     {"ybbasicoverall",jieSuanInfo.YbBasicOverall},
                     {"ybaccountpay",jieSuanInfo.YbAccountPay},
                     {"ybotherreimburse", jieSuanInfo.YbOtherReimburse},
                     {"ybcard",jieSuanInfo.YbCard},
                     {"invoiceno",fpCode},
                     {"patientcosttype",jieSuanInfo.MedicalTypeCode},
                     {"patientcosttype01",PatientCostTypeDcit[jieSuanInfo.MedicalTypeCode.ToString()]},
                     {"chaobiaoguo",""},
                     {"chaobiaoguo01",updateFaPiaoCode?fpCode:""},
                     {"chaobiaoguo02",""},
                     {"chaobiaoguo03","Medical"},
                     {"ksbm",KsDict.ContainsKey(NumberUtil.ToLong(jieSuanInfo.PrescriptDept))?KsDict[NumberUtil.ToLong(jieSuanInfo.PrescriptDept)]:NumberUtil.ToLong(jieSuanInfo.PrescriptDept)+""},
                     {"yishi",DoctorDict.ContainsKey(jieSuanInfo.PrescribeDoctor)?DoctorDict[jieSuanInfo.PrescribeDoctor]:""},
                     {"zhifufangshi",ZhiFuTypeDcit[jieSuanInfo.PayType.ToString()]},
                     {"zhifutype",""}
                 };

                // isPreview is passed straight through to choose between preview and printing.
                MzReportUtil.MzFyFaPiaoPrint(reportParam, isPreview);
            }
            catch (Exception exc)
            {
                WdWinUtils.Alert(exc.Message, "自助机");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        #endregion






        #region 结算退费

        /// <summary>
        /// 结算退费
        /// </summary>
        /// <param name="jieSuanItem"></param>
        public async Task MzJieSuanRefund(MzSettPatientInfoViewModel jieSuanItem, string reason, string payType)
        {
            // The refund reason is stored on the item's Remark before any step runs.
            jieSuanItem.Remark = reason;
            var medicalTypeCode = NumberUtil.ToInt(jieSuanItem.MedicalTypeCode);
            var fpCode = jieSuanItem.InvoiceNo;

            var jieSuanID = jieSuanItem.Id;
            // undo invoice
            if (!String.Equals(HisUtils.GetElectronicInvoiceParam(), Constant.ELECTRONIC_INVOICE_DIS) && !string.IsNullOrWhiteSpace(jieSuanItem.No))
            {
                var jsItem = new ReturnInvoiceInfo();
                jsItem.JieSuanID = jieSuanID;
                jsItem.InvoiceNo = fpCode;
                jsItem.Reason = reason;

                try
                {
                    var invoiceResult = await InvoiceService.New().MzJieSuanUndo(jsItem);
                }
                catch (Exception ex)
                {
                    if (!WdWinUtils.WinConfirm(ex.Message + "，是否继续其他流程？", "自助机"))
                    {
                        return;
                    }
                }
            }

            //refund pay order
            var payResult = await PayService.New(NumberUtil.ToInt(jieSuanItem.PayType)).Refund(Fragment, jieSuanItem.PayOrderNo);
            if (!payResult)
            {
                if (!WdWinUtils.WinConfirm(string.Format("订单退费可能失败，是否继续其他流程？支付方式：{0}", ZhiFuTypeDcit[jieSuanItem.PayType.ToString() ?? ""]), "自助机"))
                {
                    return;
                }
            }

            // Stays empty for patients who are not insured, and is sent as the ybitem field in
            // either case.
            List<YbMzJsxx01> ybMzJsxx01List = new List<YbMzJsxx01>();
            //yb退费
            if (YBCommUtil.IsYbPatient(medicalTypeCode))
            {
                var ybClinicSettlement = new YBMenZhenPatient();
                ybClinicSettlement.HisSettId = jieSuanItem.Id;
                ybClinicSettlement.YiBaoDjId = jieSuanItem.YbRegisterCode;
                ybClinicSettlement.YBPayType = jieSuanItem.RegisterType;
                ybClinicSettlement.InsureType = jieSuanItem.YbInsuranceType;
                ybClinicSettlement.YBJieSuanId = jieSuanItem.YbSettleCode;
                ybClinicSettlement.GeRenCode = jieSuanItem.PersonCode;
                ybClinicSettlement.YBCenterCode = jieSuanItem.YbCenterNo;
                ybClinicSettlement.ShouFeiYuanID = jieSuanItem.Operator;
                ybClinicSettlement.AreaType = jieSuanItem.AreaType;
                var ctx = new YBContext();
                // The insurance context records whether this is a self-register (non-local) case
                // from IsNonlocalYb.
                ctx[YBContext.KEY_SELF_REGISTER] = (IsNonlocalYb ? Constant.FLAG_YES : Constant.FLAG_NO);
                ybMzJsxx01List = YBService.New(medicalTypeCode, ctx).MenZhenJieSuanRefund(ybClinicSettlement);
            }


            // Both system parameters fall back to 0 when absent or not numeric. They are sent as
            // the invoice code description and detail settings.
            var sys_pa_100079 = NumberUtil.ToInt(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100079), 0);
            var sys_pa_100019 = NumberUtil.ToInt(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100019), 0);
            // Allows at most three server attempts. If attempt 1 fails with times=2 and the
            // operator says yes, the loop check 2>0 passes and times becomes 1. Attempt 2 fails
            // and the same happens, leaving times at 0. If attempt 3 fails, times==0 throws
            // without asking.
            var times = 2;
            do
            {
                try
                {
                    var result = await ServiceRequestV2.Post("His.Menzhen.PatientSettlementUndoV3")
                        .Json()
                        .Add("jiesuanid", jieSuanItem.Id)
                        .Add("user_code", RenneZa.His.Common.His.his.HospitalCode + RenneZa.His.Common.His.his.UserAccount)
                        .Add("user_name", RenneZa.His.Common.His.his.UserName)
                        .Add("undo_reason", reason)
                        .Add("zhifufangshi", payType)
                        .Add("iseinvoice", RenneZa.His.Common.His.his.IsInvoiceEnable ? 1 : 0)
                        .Add("invioce_code_desc", sys_pa_100079)
                        .Add("invioce_code_detail", sys_pa_100019)
                        .Add("ybitem", ybMzJsxx01List, true)
                        .Add("hospitalcode", RenneZa.His.Common.His.his.HospitalCode).RequestAsync();
                    // Only a successful status reloads the settlement list. Code 400 shows the
                    // server message without throwing, and also leaves the loop through the break
                    // below.
                    if (result.Status)
                    {
                        Messager.Success("退费成功");
                        await LoadJieSuanData();
                    }
                    else if (result.Code == 400)
                    {
                        Messager.Error(result.Message);
                    }
                    else
                    {
                        // Any other failure goes to the catch block, where the operator can retry.
                        throw new Exception(result.Message);
                    }

                    break;
                }
                catch (Exception exc)
                {
                    // Throws when the operator declines a retry while attempts remain, or when no
                    // attempts remain. The exception propagates to the awaiting caller with the
                    // server message appended.
                    if (times > 0 && WdWinUtils.AskYesNo($"退费失败,是否重试{times}次?{exc.Message}", "自助机") != MessageBoxResult.Yes || times == 0)
                    {
                        throw new Exception("退费失败" + exc.Message);
                    }
                }
            } while (times-- > 0);
        }

        #endregion



        #region 医保结算打印 ,医保退费

        /// <summary>
        /// 医保结算
        /// </summary>
        public async void MzYbPrint(MzSettPatientInfoViewModel jieSuanInfo, string type)
        {
            try
            {
                // The indicator is shown with a progress message before the same single-yield
                // delay used for printing.
                Loading.Show("操作中……");
                await Task.Delay(1);
                var medicalTypeCode = NumberUtil.ToInt(jieSuanInfo.MedicalTypeCode);
                // Only patients whose medical type code is an insurance type continue; others get
                // a warning, and the finally block hides the indicator.
                if (!YBCommUtil.IsYbPatient(medicalTypeCode))
                {
                    Messager.Warning("非医保病人");
                    return;
                }
                var ybClinicSettlement = new YBMenZhenPatient();
                ybClinicSettlement.Name = jieSuanInfo.PatientName;
                ybClinicSettlement.YiBaoDjId = jieSuanInfo.YbRegisterCode;
                ybClinicSettlement.YBPayType = jieSuanInfo.RegisterType;
                ybClinicSettlement.InsureType = jieSuanInfo.YbInsuranceType;
                ybClinicSettlement.YBJieSuanId = jieSuanInfo.YbSettleCode;
                ybClinicSettlement.GeRenCode = jieSuanInfo.PersonCode;
                // The settlement record date is converted to the insurance model's JieSuanDate,
                // which is set here but not in the refund path.
                ybClinicSettlement.JieSuanDate = DateTimeUtil.GetDateTime(jieSuanInfo.RecDate);
                ybClinicSettlement.YBCenterCode = jieSuanInfo.YbCenterNo;
                ybClinicSettlement.AreaType = jieSuanInfo.AreaType;
                var ctx = new YBContext();
                ctx[YBContext.KEY_SELF_REGISTER] = (IsNonlocalYb ? Constant.FLAG_YES : Constant.FLAG_NO);
                // The command parameter carries the patient data and is used only by the two
                // command cases below; the settlement-sheet case passes the patient directly
                // instead.
                var parm = new YBCommandParameter();
                parm.Data = ybClinicSettlement;
                switch (type)
                {
                    // Before printing the settlement sheet, a notice-start option is set as the
                    // context's notice-text input.
                    case "ybjiesuan":
                        {
                            ctx.SetInput(InputProperty.YB_NOTICE_TEXT, new YBCommandParameter()
                            {
                                Option = YBCommand.YB_NOTICE_START,
                            });
                            YBService.New(medicalTypeCode, ctx).PrintJieSuanDan(ybClinicSettlement);
                        }
                        break;
                    // "ybzsbl" and "ybjzjl" differ only in the command option sent through the
                    // insurance service's Interface.
                    case "ybzsbl":
                        {
                            parm.Option = YBCommand.YB_MZ_PRINT_ZSBL;
                            YBService.New(medicalTypeCode, ctx).Interface.OnYiBaoCommand(parm);
                        }
                        break;
                    case "ybjzjl":
                        {
                            parm.Option = YBCommand.YB_MZ_PRINT_JZJL;
                            YBService.New(medicalTypeCode, ctx).Interface.OnYiBaoCommand(parm);
                        }
                        break;
                    // Any other type string does nothing, and the indicator is hidden in finally.
                    default:
                        {
                        }
                        break;
                }

            }
            catch (Exception exc)
            {
                WdWinUtils.Alert(exc.Message, "自助机");
            }
            finally
            {
                Loading.Hide();
            }
        }

        #endregion
    }
}
