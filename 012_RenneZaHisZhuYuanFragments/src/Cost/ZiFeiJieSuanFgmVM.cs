/*
 * Drives a modal window that settles a self-paying inpatient's bill. Init fills the patient
 * header, totals, advance-payment list and lookup maps, and fetches a new invoice number. BuildPay
 * keeps Pay and PayText in step whenever the totals load or YouHui changes. OnJieSuanCommand
 * confirms the amounts and re-fetches the totals to compare. It then checks the invoice, takes
 * payment through PayService and records the settlement, refunding if recording fails. Last it
 * issues an electronic invoice if configured and prints. PatientInfo, Domain, Fragment and
 * IsOnlyYuJieSuan must be set before Init, and Init must finish before settling, because it sets
 * ZhuYuanNo, Cost and YuJiaoJin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.ZhuYuan.Api;
using RenneZa.His.ZhuYuan.Common.Utils;
using System.ComponentModel.DataAnnotations;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Interface.Pay.Model;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Pay;
using RenneZa.ThirdParty.Interface.ElectronicInvoice;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// 自费结算模态窗体
    /// </summary>
    public class ZiFeiJieSuanFgmVM : ModalViewModel
    {
        /// <summary>
        /// 构造
        /// </summary>
        public ZiFeiJieSuanFgmVM()
        {
            // Default title; Init replaces it when IsOnlyYuJieSuan is set.
            Title = "请确认无误后进行结算...";
            Domain = new CostDomain();
            // Cost is still 0 here, so 0 passes both setter checks (not below 0, not above 0) and
            // BuildPay runs, leaving Pay at 0 with the collect text.
            YouHui = 0;
            // Each command wraps one of the async void handlers below; the number is passed to
            // ActionCommand as given.
            JieSuanCommand = new ActionCommand(OnJieSuanCommand, 5000);
            RefreshFaPiaoCommand = new ActionCommand(OnRefreshFaPiaoCommand, 500);
        }

        public ICommand JieSuanCommand
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }

        public ICommand RefreshFaPiaoCommand
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }

        /// <summary>
        /// 病人信息标题
        /// </summary>
        public String PatientInfoText
        {
            get => GetString();
            set => SetValue(value);
        }

        /// <summary>
        /// 总费用
        /// </summary>
        public decimal Cost
        {
            get => GetDecimal();
            set => SetValue(value);
        }

        /// <summary>
        /// 预交金
        /// </summary>
        public decimal YuJiaoJin
        {
            get => GetDecimal();
            set => SetValue(value);
        }

        /// <summary>
        /// 优惠金
        /// </summary>
        public decimal YouHui
        {
            get => GetDecimal();
            set
            {
                // A rejected value is never stored and BuildPay is not run, so YouHui and Pay keep
                // their previous values.
                if (value < 0)
                {
                    WdWinUtils.Alert("优惠金额不能小于0", "提示");
                    return;
                }

                // The bound is the Cost current at the time of setting; for example, with Cost
                // 1000, entering 1200 alerts and leaves YouHui unchanged.
                if (value > Cost)
                {
                    WdWinUtils.Alert("结算总额不可大于费用总金额", "提示");
                    return;
                }
                SetValue(value);
                // Recomputes the balance after every accepted discount so Pay and PayText follow
                // the new value.
                BuildPay();
            }
        }

        /// <summary>
        /// 补退额说明
        /// </summary>
        public String PayText
        {
            get => GetString();
            set => SetValue(value);
        }

        /// <summary>
        /// 补退额
        /// </summary>
        public decimal Pay
        {
            // After BuildPay this holds the magnitude only, never a negative number; the direction
            // is carried by PayText.
            get => GetDecimal();
            set => SetValue(value);
        }

        /// <summary>
        /// 备注
        /// </summary>
        public String Remark
        {
            get => GetString();
            set => SetValue(value);
        }

        /// <summary>
        /// 发票号
        /// </summary>
        [Validate]
        public String FaPiao
        {
            get => GetString();
            // SetValue runs before the check, so the value is stored even when
            // invalid. The check applies only when invoices are enabled, and then the number must
            // be 1 to 12 characters.
            set { SetValue(value); Validate(() => !His.Common.His.his.IsInvoiceEnable || !value.IsNullOrEmpty() && value.Length <= 12, "请填写正确的发票号码"); }
        }

        /// <summary>
        /// 结算项
        /// </summary>
        [Validate]
        public string PayType
        {
            get => GetString();
            // The value is stored before the check, and the check passes IsNotEmpty as a method
            // group bound to the new value.
            set { SetValue(value); Validate(value.IsNotEmpty, "请选择支付方式"); }
        }

        /// <summary>
        /// 结算项名称
        /// </summary>
        public string PayTypeName
        {
            get => GetString();
            set => SetValue(value);
        }

        /// <summary>
        /// 费用列表
        /// </summary>
        public List<Object> CostTypeList
        {
            get => GetValue<List<Object>>();
            set => SetValue(value);
        }

        /// <summary>
        /// 预结算实体
        /// </summary>
        public List<ZyAdvancePaymentRecModel> YuJiaoJinList
        {
            get => GetValue<List<ZyAdvancePaymentRecModel>>();
            set => SetValue(value);
        }

        /// <summary>
        /// 病人信息
        /// </summary>
        public PatientCostModel PatientInfo { get; set; }

        /// <summary>
        /// 住院号
        /// </summary>
        public string ZhuYuanNo { get; set; }


        /// <summary>
        /// 操作员饭键表
        /// </summary>
        public Dictionary<Object, Object> OperatorMap
        {
            get => GetValue<Dictionary<Object, Object>>();
            set => SetValue(value);
        }

        /// <summary>
        /// 收费状态饭键表
        /// </summary>
        public Dictionary<Object, Object> StatusMap
        {
            get => GetValue<Dictionary<Object, Object>>();
            set => SetValue(value);
        }

        /// <summary>
        /// 碎片
        /// </summary>
        public Fragment Fragment { get; set; }

        /// <summary>
        /// 碎片Vm关联的领域
        /// </summary>
        public CostDomain Domain
        {
            get => GetValue<CostDomain>();
            set => SetValue(value);
        }

        public bool IsOnlyYuJieSuan
        {
            get => GetBool();
            set => SetValue(value);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public async Task Init()
        {
            //病人信息 //通过住院号关联查询 
            PatientInfoText = String.Format("{0}/{1}/{2}岁/{3}", PatientInfo.Name, Domain.SexMap[PatientInfo.Sex],
                PatientInfo.Age, PatientInfo.EnterDiagName);
            // The header built above joins name, mapped sex, age and admission diagnosis with
            // slashes; the register id becomes the key for every later API call in this class.
            ZhuYuanNo = PatientInfo.RegisterId;

            //获取费用
            dynamic result = await PatientCostApi.GetSettlementInfo(His.Common.His.his.HospitalCode, ZhuYuanNo);
            // The settlement result is dynamic, so List, Total and the F-prefixed members are
            // resolved at run time.
            CostTypeList = result.List;
            var total = result.Total;
            // A missing total, a missing grand total or a zero grand total all count as no costs;
            // the alert is shown, then the exception leaves Init to its caller.
            if (total == null || total.FZONGJIN == null || total.FZONGJIN == 0)
            {
                WdWinUtils.Alert("未查询到病人的费用信息", "提示");
                throw new Exception("未查询到病人的费用信息");
            }
            // Explicit decimal casts turn the dynamic values into the typed properties.
            Cost = (decimal) total.FZONGJIN;

            //获取预交金
            YuJiaoJin = (decimal) total.FYUJIAOJIN;
            // Runs only after both Cost and YuJiaoJin are set; e.g. Cost 1500, advance 2000,
            // discount 0 gives -500, so Pay becomes 500 with the refund text.
            BuildPay();

            // Advance-payment records for display; the operator map built next turns user accounts
            // into display names.
            YuJiaoJinList = await ZyAdvancePaymentRecApi.List(His.Common.His.his.HospitalCode, ZhuYuanNo);

            //构造饭键表
            OperatorMap = LocalCachedQuery<CachedUser>.New().Query().
                ToDictionary(k => (Object)k.UserAcct, v => (Object)v.Name);
            // Maps status codes "0" and "1" to unsettled and settled labels for the list display.
            StatusMap = new Dictionary<Object, Object>()
            {
                {"0", "未结算" },
                {"1", "已结算" }
            };

            // In pre-settlement mode only the title changes and no invoice number is fetched.
            if (IsOnlyYuJieSuan)
            {
                Title = "办理出院请先进行预结算...";
            }
            else
            {
                // Assigning through the FaPiao setter also runs its validation on the fetched
                // number.
                FaPiao = await MenZhenZhuYuanApi.NewTicketNo(2);
            }
        }

        /// <summary>
        /// 构造出差额及支付说明(收/退)
        /// </summary>
        private void BuildPay()
        {
            // Balance is total cost minus advance payment minus discount.
            Pay = Cost - YuJiaoJin - YouHui;
            // A negative balance means money goes back to the patient; this exact text is compared
            // later in OnJieSuanCommand to choose refund or charge, so the two strings must stay
            // identical.
            if (Pay < 0)
            {
                PayText = "退补金额(退)";
                Pay *= -1;
            }
            else
            {
                PayText = "退补金额(收)";
            }
        }

        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="obj"></param>
        private async void OnJieSuanCommand(object obj)
        {
            // Failed property validation stops before any prompt or server call.
            if (!this.ValidateWithMessage())
            {
                return;
            }

            try
            {
                //出院结算
                var content = "提示：" + PatientInfo.Name + " 患者，当前共产生医疗费用" + "\r\n";
                // Each label is left-padded with full-width spaces to 10 characters so the amounts
                // line up in the confirmation box.
                var desc = "住院总金额".PadLeft(10, '　');
                content += desc + Cost.ToString("F2") + ";";
                desc = "预交金合计".PadLeft(10, '　');
                content += desc + YuJiaoJin.ToString("F2") + ";";
                desc = "优惠金额".PadLeft(10, '　');
                content += desc + YouHui.ToString("F2") + ";" + "\r\n";
                desc = (PayText + "(元)").PadLeft(10, '　');
                content += desc + Pay.ToString("F2") + ";";
                content += "请确认无误后继续办理出院结算。";

                // Any answer other than Yes cancels with nothing sent.
                if (WdWinUtils.AskYesNo(content, "是否继续") != MessageBoxResult.Yes)
                {
                    return;
                }

                // Set before the first server call; the finally block clears it on every exit,
                // early returns included.
                WaitMessage = "正在结算,请稍后...";
                // Totals are fetched again so changes made since Init are caught before money
                // moves.
                dynamic tradeResult = await PatientCostApi.GetSettlementCost(His.Common.His.his.HospitalCode, ZhuYuanNo);
                if (tradeResult != null)
                {
                    // Example: Init loaded an advance of 2000, the server now reports 2500, so the
                    // alert shows a difference of 500 and settlement stops.
                    if (YuJiaoJin != (decimal) tradeResult.FYUJIAOJIN)
                    {
                        WdWinUtils.Alert(string.Format("预交金总额与实际预交金总额相差{0}，请先预结算再进行结算。",
                            (object) (tradeResult.FYUJIAOJIN - YuJiaoJin)), "提示");
                        return;
                    }

                    if (Cost != (decimal) tradeResult.FZONGJIN)
                    {
                        WdWinUtils.Alert(string.Format("本次结算总额与实际相差{0}，请先预结算再进行结算。",
                            (object) (tradeResult.FZONGJIN - Cost)), "提示");
                        return;
                    }
                }
                else
                {
                    // A null result also stops settlement.
                    WdWinUtils.Alert("订单异常，请先预结算再进行结算。", "提示");
                    return;
                }

                var jieSuanID = "";

                // The invoice check runs only when invoices are enabled; an empty apply id means
                // the invoice number cannot be used. This lower-case jieSuanID holds that apply
                // id, distinct from JieSuanID below.
                if (His.Common.His.his.IsInvoiceEnable)
                {
                    jieSuanID = await GyInvoiceUseRecApi.GetApplyIdAsync(2, FaPiao);
                    if (string.IsNullOrEmpty(jieSuanID))
                    {
                        WdWinUtils.Alert("发票已经被使用,请更换发票号", "提示");
                        return;
                    }
                }


                // This dictionary is passed whole to PatientCostApi.Settlement; the zero and empty
                // entries are sent as given.
                var param = new Dictionary<string, Object>();
                param["FYOUHUIJIN"] = YouHui; //优惠金额
                param["FZONGJIN"] = Cost; //总金额
                param["FYIBAO_JSJE"] = 0;
                param["FDRAFT"] = 0;
                // Direction comes from PayText: a refund puts the amount in FTUIJIN and sets FPAY
                // to 0, a charge does the opposite.
                if ("退补金额(退)".Equals(PayText))
                {
                    param["FTUIJIN"] = Pay; //退金金额
                    param["FPAY"] = 0; //支付金额
                }
                else
                {
                    param["FTUIJIN"] = 0; //退金金额
                    param["FPAY"] = Pay; //支付金额
                }

                param["Remark"] = Remark; //备注
                param["FPJHM"] = FaPiao; //票据ID
                param["FKUNSHANG"] = 0;
                param["FSTATUS"] = 0;
                param["FSYNTIME"] = 0;
                param["FID"] = "";
                param["FZHIFUBAOZHE"] = 0;
                param["FOUTCODE"] = PatientInfo.LeaveDiagCode;
                param["FOUTTEXT"] = PatientInfo.LeaveDiagName;
                param["FYUJIAOJIN"] = YuJiaoJin;
                // Print flag and invoice apply id follow the invoice setting; the apply id stays
                // empty when invoices are disabled.
                param["FPRINT"] = His.Common.His.his.IsInvoiceEnable ? "1" : "0";
                param["FINVOICENO"] = jieSuanID;
                param["FJZCOUNT"] = 0;
                param["PayType"] = PayType; //支付方式
                param["FJSORG"] = 0;
                param["FJSNAME"] = 2;
                param["FORDERNO"] = "";
                // The register id serves both as the settlement key and as the payment reference
                // passed to PayService.
                param["FJSID"] = PatientInfo.RegisterId;
                param["FSVRCODE"] = His.Common.His.his.HospitalCode;
                param["FTRADENO"] = "";
                param["FREFUNDID"] = "";
                param["FOPENID"] = "";

                PayResultModel payResult = null;
                try
                {
                    // The payment channel is PayType parsed as an int, or 0 if it is not numeric;
                    // the amount is FPAY, so a refund case charges 0. Any failure alerts and
                    // returns before anything is recorded.
                    payResult = await PayService.New(NumberUtil.ToInt(PayType, 0)).Pay(Fragment,
                        param["FJSID"].ToString(), PatientInfo.Name, "医院住院费收费",
                        NumberUtil.ToDecimal(param["FPAY"]));
                    if (!payResult.PaySuccess)
                    {
                        throw new Exception("支付失败");
                    }

                    // The channel's order number is stored so the settlement record links to the
                    // payment.
                    param["FORDERNO"] = payResult.OrderNo;
                }
                catch (Exception ex)
                {
                    WdWinUtils.Alert("支付异常：" + ex.Message, "提示");
                    return;
                }

                //结算号
                var JieSuanID = "";
                long Code = 0;
                //病人出院结算
                try
                {
                    // The returned settlement code, as a string, identifies this settlement for
                    // the electronic invoice and printing.
                    Code = await PatientCostApi.Settlement(param);
                    JieSuanID = Code.ToString();
                }
                catch (Exception)
                {
                    // Recording failed after payment, so the payment is refunded by its order
                    // number.
                    try
                    {
                        var refunded = await PayService.New(NumberUtil.ToInt(PayType, 0)).Refund(Fragment,
                            payResult.OrderNo);
                        if (!refunded)
                        {
                            throw new Exception("退款异常");
                        }
                    }
                    catch (Exception exc)
                    {
                        // The alert with the order number appears only when the refund throws or
                        // reports false.
                        Console.WriteLine(exc.Message);
                        WdWinUtils.Alert("结算失败,已经发起退款\r\n订单号：" + payResult.OrderNo, "提示");
                    }

                    // Rethrowing sends the original error to the outer catch, which shows the
                    // failure message.
                    throw;
                }

                //开电子发票
                if (string.Equals(HisUtils.GetElectronicInvoiceParam(), "1"))
                {
                    try
                    {
                        var invoice = new InvoiceInfo();
                        invoice.JieSuanID = JieSuanID;
                        invoice.InvoiceNo = jieSuanID;
                        InvoiceService.New().ZyJieSuanKaiPiao(invoice);
                    }
                    catch (Exception e)
                    {
                        WdWinUtils.Alert("发票上传失败：" + e.Message, "提示");
                        Fragment.Close();
                        return;
                    }
                }

                // Declining to print ends the flow by closing the window.
                if (WdWinUtils.AskYesNo("费用结清成功。是否打印发票单", "是否继续") != MessageBoxResult.Yes)
                {
                    Fragment.Close();
                    return;
                }

                // Electronic printing is used when enabled and a printer is available; otherwise
                // the paper receipt path below runs.
                if (string.Equals(HisUtils.GetElectronicInvoiceParam(), "1") && InvoiceService.New().IsHavePrint())
                {
                    InvoiceService.New().Print(JieSuanID, SysConstant.ZY, false);
                    Fragment.Close();
                    return;
                }

                var info = PatientInfo;
                string department;
                // Uses the leaving department when present, otherwise the admission department,
                // both looked up through KeShiMap.
                if (!info.LeaveDeptId.IsNullOrEmpty())
                {
                    department = Domain.KeShiMap[info.LeaveDeptId].ToString();
                }
                else
                {
                    department = Domain.KeShiMap[info.EnterDeptId].ToString();
                }

                var inpatientNo = info.RegisterId;
                var zyCode = info.ZyCode;
                // Dates are formatted yyyy-MM-dd, or null when the time is missing.
                var inDate = info.EnterTime?.ToString("yyyy-MM-dd");
                var outDate = info.LeaveTime?.ToString("yyyy-MM-dd");
                var patientName = info.Name;
                var sex = Domain.SexMap[info.Sex].ToString();
                var yiLiaoIdNo = info.YiLiaoIdNo;
                var idNo = info.IdNo;
                var bedNo = info.BedNo;
                var patientType = Domain.PatientCostTypeMap[info.MedicalTypeCode?.ToString()].ToString();
                var zhuYuanTian = info.Days.ToString();
                var keShi = department;
                var leaveType = false;
                var tel = "";
                string remark = info.Remark;
                var mtcode = (int) info.MedicalTypeCode;
                var zibufei = info.YbRegisterCode;
                var mzcode = info.EmpName;
                // The ten-element string array and empty string are passed as given.
                await ZhuYuanPrintUtil.PrintFaPiao(inpatientNo, zyCode, inDate, outDate, patientName, sex, yiLiaoIdNo,
                    idNo, bedNo, patientType, zhuYuanTian, keShi, leaveType, tel, remark, mtcode, zibufei, mzcode,
                    new String[10], "");

                // The window closes only after printing completes.
                Fragment.Close();
            }
            catch (Exception e)
            {
                // Catches everything not handled earlier, including the error rethrown after a
                // refund attempt.
                ShowErrorMsg("结算失败，" + e.Message);
            }
            finally
            {
                WaitMessage = null;
            }
        }


        /// <summary>
        /// 刷新发票号
        /// </summary>
        /// <param name="obj"></param>
        private async void OnRefreshFaPiaoCommand(object obj)
        {
            // Confirmation is asked only when a number is already filled in; an empty field is
            // refreshed directly.
            if (!string.IsNullOrEmpty(FaPiao))
            {
                if (WdWinUtils.AskYesNo("是否要刷新发票号", "是否继续") != MessageBoxResult.Yes)
                {
                    return;
                }
            }

            try
            {
                // Same call as in Init; the setter revalidates the new number.
                FaPiao = await MenZhenZhuYuanApi.NewTicketNo(2);
            }
            catch (Exception e)
            {
                // On failure the previous number stays in place.
                ShowErrorMsg("发票号刷新失败," + e.Message);
            }
        }
    }
}
