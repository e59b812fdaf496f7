/*
 * Drives the inpatient medical-insurance settlement dialog: it shows the patient's totals, works
 * out the amount to pay or refund, and runs the settlement as a resumable sequence of steps held
 * in JieSuanStep. The caller sets PatientInfo, YBService, YBZhuYuanPatient, ZhenDuanVM, the
 * amounts and the step, then awaits Init, which reads them. Each click of JieSuanCommand continues
 * from the stored step through server checks, status marking, pre-settlement, payment, the HIS
 * settlement and the insurance confirm, then invoicing, printing and uploads. A failure after the
 * payment stage refunds the order, undoes the insurance settlement and sends the step back to
 * Init. OnClosing undoes the discharge registration when settlement never got past Init or the
 * dialog is pre-settlement only.
 */
using log4net;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.ZhuYuan.Api;
using RenneZa.His.ZhuYuan.Common.Utils;
using RenneZa.ThirdParty.Interface.ElectronicInvoice;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Pay;
using RenneZa.ThirdParty.Interface.Pay.Model;
using HisContext = RenneZa.His.Common.His;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// 医保结算
    /// </summary>
    public class YiBaoJieSuanFgmVM : ModalViewModel
    {
        /// <summary>
        /// Named logger for the retry, settlement and refund diagnostics in the settlement handler.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("YiBaoJieSuanFgmVM");

        /// <summary>
        /// 诊断
        /// </summary>
        public PatientZhenDuanMgrFgmVM ZhenDuanVM;

        #region Properties

        #region Command
        public YiBaoJieSuanFgmVM()
        {
            Title = "医保结算";
            this.Domain = new CostDomain();
            // Cost is still zero here, so the YouHui setter's range check passes (0 is neither
            // below 0 nor above 0) and BuildPay runs once with every amount at zero.
            this.YouHui = 0;
            //绑定结算按钮事件
            this.JieSuanCommand = new ActionCommand(OnJieSuanCommand, 5000);
            //绑定刷新发票命令
            this.RefreshFaPiaoCommand = new ActionCommand(OnRefreshFaPiaoCommand, 500);
            //复制身份证号
            this.CopyIdNoCommand = new ActionCommand(o =>
            {
                // Copies the identity number only when a patient is loaded; otherwise the command
                // does nothing.
                if (this.PatientInfo != null)
                {
                    Clipboard.SetText(this.PatientInfo.IdNo);
                }
            }, 500);
        }

        /// <summary>
        /// 医保结算
        /// </summary>
        public ICommand JieSuanCommand
        {
            // The value lives in the base class's store under this string key; the getter and
            // setter must use the same key.
            get { return (ICommand)GetValue("JieSuanCommand"); }
            set { SetValue(value, "JieSuanCommand"); }
        }

        /// <summary>
        /// 刷新发票号码
        /// </summary>
        public ICommand RefreshFaPiaoCommand
        {
            get { return (ICommand)GetValue("RefreshFaPiaoCommand"); }
            set { SetValue(value, "RefreshFaPiaoCommand"); }
        }

        public ICommand CopyIdNoCommand
        {
            get { return (ICommand)GetValue("CopyIdNoCommand"); }
            set { SetValue(value, "CopyIdNoCommand"); }
        }
        #endregion

        #region Dependency


        public string PatientInfoText
        {
            get { return GetString("PatientInfoText"); }
            set { SetValue(value, "PatientInfoText"); }
        }
        /// <summary>
        /// Total inpatient cost; BuildPay subtracts insurance, deposit and discount from it, and
        /// the settlement click compares it with the server's CostTotal.
        /// </summary>
        public decimal Cost
        {
            get { return GetDecimal("Cost"); }
            set { SetValue(value, "Cost"); }
        }

        /// <summary>
        /// 医保消费金额
        /// </summary>
        public decimal YiBaoCost
        {
            // Set before settlement and overwritten with the pre-settlement insurance total once
            // the JieSuan step is reached.
            get { return GetDecimal("YiBaoCost"); }
            set { SetValue(value, "YiBaoCost"); }
        }

        /// <summary>
        /// 预缴金额
        /// </summary>
        public decimal YuJiaoJin
        {
            // Must equal the server's deposit total at settlement time, or the click stops and
            // asks for the difference to be collected.
            get { return GetDecimal("YuJiaoJin"); }
            set { SetValue(value, "YuJiaoJin"); }
        }

        /// <summary>
        /// 医院负担金额
        /// </summary>
        public decimal HospitalPay
        {
            get { return GetDecimal("HospitalPay"); }
            set { SetValue(value, "HospitalPay"); }
        }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal YouHui
        {
            get { return GetDecimal("YouHui"); }
            set
            {
                // Rejected values are not stored and BuildPay is not rerun, so the discount stays
                // within 0..Cost; with Cost 1000, entering 1200 shows an alert and YouHui keeps
                // its old value.
                if (value < 0)
                {
                    WdWinUtils.Alert("优惠金额不可低于0", "错误");
                    return;
                }
                if (value > Cost)
                {
                    WdWinUtils.Alert("优惠金额不可超过总金额", "错误");
                    return;
                }
                SetValue(value, "YouHui");
                // Each accepted discount recomputes Pay and PayText immediately.
                BuildPay();
            }
        }

        /// <summary>
        /// 支付说明
        /// </summary>
        public string PayText
        {
            get { return GetString("PayText"); }
            set { SetValue(value, "PayText"); }
        }

        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal Pay
        {
            // After BuildPay this is non-negative; the direction of the money is carried by
            // PayText.
            get { return GetDecimal("Pay"); }
            set { SetValue(value, "Pay"); }
        }

        /// <summary>
        /// 优惠原因
        /// </summary>
        public string Remark
        {
            get { return GetString("Remark"); }
            set { SetValue(value, "Remark"); }
        }

        [Validate]
        public string FaPiao
        {
            get { return GetString("FaPiao"); }
            set
            {
                SetValue(value, "FaPiao");
                // The rule depends on the invoice switch: with invoicing off any value passes,
                // with it on the number must be 1 to 12 characters long.
                Validate(() =>
                {
                    return !HisContext.his.IsInvoiceEnable || (!string.IsNullOrEmpty(value) && value.Length <= 12);
                }, "发票号码不可为空，并且不可超过12个字符", "FaPiao");
            }
        }

        /// <summary>
        /// 支付方式
        /// </summary>
        [Validate]
        public string PayType
        {
            get { return GetString("PayType"); }
            set
            {
                SetValue(value, "PayType");
                // An empty pay type fails validation, so ValidateWithMessage blocks settlement
                // until one is chosen.
                Validate(() =>
                {
                    return !string.IsNullOrEmpty(value);
                }, "必须选择支付方式", "PayType");
            }
        }

        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string PayTypeName
        {
            get { return GetString("PayTypeName"); }
            set { SetValue(value, "PayTypeName"); }
        }

        /// <summary>
        /// 结算方式列表
        /// </summary>
        public List<object> CostTypeList
        {
            get { return GetValue("CostTypeList") as List<object>; }
            set { SetValue(value, "CostTypeList"); }
        }

        #endregion

        #region Getter Setter
        /// <summary>
        /// 住院病人信息
        /// </summary>
        public PatientCostModel PatientInfo { get; set; }

        /// <summary>
        /// 住院流水号
        /// </summary>
        public string ZhuYuanNo { get; set; }

        /// <summary>
        /// 操作员枚举
        /// </summary>
        public Dictionary<object, object> OperatorMap
        {
            get { return GetValue("OperatorMap") as Dictionary<object, object>; }
            set { SetValue(value, "OperatorMap"); }
        }

        /// <summary>
        /// 状态枚举
        /// </summary>
        public Dictionary<object, object> StatusMap
        {
            get { return GetValue("StatusMap") as Dictionary<object, object>; }
            set { SetValue(value, "StatusMap"); }
        }

        /// <summary>
        /// 当前fragment
        /// </summary>
        public Fragment Fragment { get; set; }

        /// <summary>
        /// 领域模型
        /// </summary>
        public CostDomain Domain
        {
            get { return (CostDomain)GetValue("Domain"); }
            set { SetValue(value, "Domain"); }
        }

        /// <summary>
        /// 预结算信息
        /// </summary>
        public YBZhuYuanJieSuan YuJieSuan
        {
            get { return (YBZhuYuanJieSuan)GetValue("YuJieSuan"); }
            set { SetValue(value, "YuJieSuan"); }
        }

        /// <summary>
        /// 是否使用医保个人项目
        /// </summary>
        public bool IsUseYBGeRen
        {
            get { return GetBool("IsUseYBGeRen"); }
            set { SetValue(value, "IsUseYBGeRen"); }
        }

        /// <summary>
        /// 是否只作为预结算
        /// </summary>
        public bool IsOnlyYuJieSuan
        {
            get { return GetBool("IsOnlyYuJieSuan"); }
            set { SetValue(value, "IsOnlyYuJieSuan"); }
        }

        /// <summary>
        /// 是否上传 添加 项目明细
        /// </summary>
        public bool IsUploadTC
        {
            get { return GetBool("IsUploadTC"); }
            set { SetValue(value, "IsUploadTC"); }
        }

        /// <summary>
        /// 是否启用上传 添加 项目明细
        /// </summary>
        public bool IsEnalbeUploadTC
        {
            get { return GetBool("IsEnalbeUploadTC"); }
            set { SetValue(value, "IsEnalbeUploadTC"); }
        }


        /// <summary>
        /// YBService
        /// </summary>
        public YBService YBService { get; set; }

        /// <summary>
        /// 医保病人信息
        /// </summary>
        public YBZhuYuanPatient YBZhuYuanPatient { get; set; }

        /// <summary>
        /// 当前的结算步骤
        /// </summary>
        public YBJieSuanStep JieSuanStep { get; set; }

        /// <summary>
        /// 结算信息
        /// </summary>
        public YBZhuYuanJieSuan JieSuanInfo { get; set; }

        /// <summary>
        /// 结算属性信息
        /// </summary>
        public List<YBProperty> JieSuanProperties
        {
            get { return GetValue("JieSuanProperties") as List<YBProperty>; }
            set { SetValue(value, "JieSuanProperties"); }
        }

        /// <summary>
        /// 是否完成
        /// </summary>
        public bool IsFinished
        {
            // Set true only after payment, the HIS settlement and the insurance confirm have all
            // succeeded in the settlement handler.
            get { return GetBool("IsFinished"); }
            set { SetValue(value, "IsFinished"); }
        }

        /// <summary>
        /// 是否结算中
        /// </summary>
        public bool IsDoingSettlement { get; set; } = false;

        #endregion

        #endregion

        /// <summary>
        /// 初始化页面
        /// </summary>
        public async Task Init()
        {
            try
            {
                // YBService is used by the catch below and by every settlement step, so a missing
                // service fails here rather than midway through a settlement.
                if (this.YBService == null)
                {
                    throw new Exception("未知情况出错ybServiceisnull");
                }
                // Sex text comes from Domain.SexMap; a sex code missing from that map throws, and
                // like every error here it is rethrown as a YBException.
                this.PatientInfoText = string.Format("{0} {1} {2}岁  {3}",
                this.PatientInfo.Name, this.Domain.SexMap[this.PatientInfo.Sex], this.PatientInfo.Age, this.PatientInfo.EnterDiagName);
                // The register id becomes the inpatient number used by the server cost check, the
                // item-detail refresh and the DRG upload.
                this.ZhuYuanNo = PatientInfo.RegisterId;
                // At Init the pay summary is computed from the current amounts; at any later step
                // the dialog is resuming a settlement, so the earlier pre-settlement result in
                // JieSuanInfo must already be present.
                if (this.JieSuanStep == YBJieSuanStep.Init)
                {
                    this.BuildPay();
                }
                else if (JieSuanInfo == null)
                {
                    throw new Exception(string.Format("结算病人[{0}]错误", JieSuanStep));
                }

                // Pre-settlement-only mode leaves the invoice number empty; otherwise a fresh
                // number is fetched so FaPiao's validation can pass when invoicing is enabled.
                if (IsOnlyYuJieSuan)
                {
                    Title = "医保预结算";
                }
                else
                {
                    FaPiao = await MenZhenZhuYuanApi.NewTicketNo(2);
                }
                await this.ZhenDuanVM.Init(this.PatientInfo.Id, "", "", false);

                // Uploading added item details is offered only for hospital codes with these
                // prefixes; whether it is switched on comes from a module parameter.
                IsEnalbeUploadTC = HisContext.his.HospitalCode.StartsWith("3307") || HisContext.his.HospitalCode.StartsWith("33010951");
                IsUploadTC = HisModule.HaveHisParam(moduleId: ModuleId, paramId: HisSysParam.SYS_PA_100325);
            }
            catch (Exception ex)
            {
                // Every failure leaves Init as a YBException carrying the service context, or an
                // empty context when YBService itself was missing.
                throw new YBException(ex.Message, (YBService != null ? YBService.Context : new YBContext()));
            }
        }

        /// <summary>
        /// Pay is kept positive and PayText tells the direction. Example: Cost 1000, YiBaoCost 700,
        /// YuJiaoJin 500, YouHui 0 gives -200, so PayText becomes 应退 and Pay 200; with YuJiaoJin
        /// 100 it gives 200 and PayText 支付.
        /// </summary>
        private void BuildPay()
        {
            this.Pay = this.Cost - this.YiBaoCost - this.YuJiaoJin - this.YouHui;
            if (this.Pay < 0)
            {
                this.PayText = "应退";
                this.Pay *= -1;
            }
            else
            {
                this.PayText = "支付";
            }
        }

        /// <summary>
        /// 结算按钮事件
        /// </summary>
        /// <param name="obj"></param>
        private async void OnJieSuanCommand(object obj)
        {
            // Field validation (FaPiao, PayType) runs first, so an invalid form starts no server
            // call.
            if (!this.ValidateWithMessage())
            {
                return;
            }

            // The handler is async void and awaits repeatedly; this flag stops a second click from
            // starting a parallel settlement while one is running, and the finally block clears it
            // again.
            if (IsDoingSettlement)
            {
                this.ShowErrorMsg("正在结算中，请稍后...");
                return;
            }
            try
            {
                this.IsDoingSettlement = true;
                #region 发票信息
                var invoiceId = "";
                // With invoicing enabled the invoice number must map to an invoice application id;
                // that id is sent with the settlement and used for the electronic invoice.
                if (HisContext.his.IsInvoiceEnable)
                {
                    invoiceId = await GyInvoiceUseRecApi.GetApplyIdAsync(2, FaPiao);
                    if (string.IsNullOrEmpty(invoiceId))
                    {
                        WdWinUtils.Alert("发票申领信息不存在，请刷新发票重试", "错误");
                        return;
                    }
                }
                #endregion

                // Shared retry counter: a start value of 2 gives three attempts, 4 gives five.
                // Trace for 2: the first two failures post-decrement it to 1 and then 0, the third
                // failure sees 0, records the exception, and the check 0 <= 0 exits the loop.
                var retryNum = 2;
                Exception exception = null;
                // Stamped when status 1 is written and passed on to pre-settlement, status 2 and
                // the HIS record; it stays null when the click starts past Init.
                DateTime? jieSuanTime = null;
                #region 预结算
                if (JieSuanStep == YBJieSuanStep.Init)
                {
                    //调用结算前事先 检测
                    WaitMessage = "结算校验中...";
                    // Server totals are re-read so the settlement uses the same deposit and cost
                    // the HIS holds; any mismatch stops here before any status is changed.
                    dynamic settlementCost = await PatientCostApi.GetSettlementCost(HisContext.his.HospitalCode, ZhuYuanNo);
                    if (settlementCost != null)
                    {
                        // Example: a server deposit of 1500 against a local 1000 asks for 500.00
                        // to be collected first.
                        if (YuJiaoJin != (decimal)settlementCost.YuJiaoJinTotal)
                        {
                            WdWinUtils.Alert($"医保患者结算前请补收费用({settlementCost.YuJiaoJinTotal - YuJiaoJin:0.00})", "错误");
                            return;
                        }
                        if (Cost != (decimal)settlementCost.CostTotal)
                        {
                            WdWinUtils.Alert($"费用金额不符，差额({settlementCost.CostTotal - Cost:0.00})，请核对后再结算", "错误");
                            return;
                        }
                    }
                    else
                    {
                        WdWinUtils.Alert("未获取到费用信息，无法结算", "错误");
                        return;
                    }
                    #region 预结算业务 必须事先通知his结算中
                    WaitMessage = "结算状态标记中...";
                    // Status 1 marks the HIS record as settling before the insurance side is
                    // called; if all three attempts fail the click ends with the step still at
                    // Init.
                    jieSuanTime = HisUtils.GetDate();
                    while (true)
                    {
                        try
                        {
                            await PatientCostApi.UpdateYbSettlementStatus(new ZyRegisterInfo
                            {
                                RegisterId = PatientInfo.RegisterId,
                                HospitalCode = HisContext.his.HospitalCode,
                                YbSettlementStatus = 1,
                                YbSettlementDate = jieSuanTime
                            });
                            exception = null;
                            break;
                        }
                        catch (Exception ex)
                        {
                            // The logged number is the attempts left including this one: 3, then
                            // 2, then 1.
                            log.Error($"结算状态标记出现异常=[{ex.Message}]重试次数[{retryNum + 1}] ");
                            if (retryNum == 0)
                            {
                                WdWinUtils.Alert($"网络异常:{ex.Message}", "错误");
                                exception = ex;
                            }
                            await Task.Delay(100);
                        }
                        if (retryNum-- <= 0) break;
                    }
                    if (exception != null)
                    {
                        return;
                    }

                    #endregion
                    WaitMessage = "预结算中...";
                    // Pre-settlement returns the insurance breakdown kept in JieSuanInfo; its id
                    // is stored on the insurance patient so later confirm and undo calls refer to
                    // it. Moving to Submit means a later failure resumes from there without
                    // repeating pre-settlement.
                    JieSuanInfo = this.YBService.Input(InputProperty.PatientName, this.IsUseYBGeRen).ZhuYuanJieSuan(this.YBZhuYuanPatient, false, jieSuanTime);
                    this.YBZhuYuanPatient.YBJieSuanId = this.JieSuanInfo.JieSuanId;
                    JieSuanStep = YBJieSuanStep.Submit;
                }
                #endregion

                #region 提交
                // Status 2 is written with the same three-attempt scheme; if it keeps failing the
                // step stays Submit and the next click retries only this write.
                if (JieSuanStep == YBJieSuanStep.Submit)
                {
                    WaitMessage = "提交中...";
                    retryNum = 2;
                    exception = null;
                    while (true)
                    {
                        try
                        {
                            await PatientCostApi.UpdateYbSettlementStatus(new ZyRegisterInfo
                            {
                                RegisterId = PatientInfo.RegisterId,
                                HospitalCode = HisContext.his.HospitalCode,
                                YbSettlementStatus = 2,
                                YbSettlementDate = jieSuanTime
                            });
                            exception = null;
                            break;
                        }
                        catch (Exception ex)
                        {
                            log.Error($"结算中状态修改到结算后核查出现异常=[{ex.Message}]重试次数[{retryNum + 1}] ");
                            if (retryNum == 0)
                            {
                                WdWinUtils.Alert($"网络异常:{ex.Message}", "错误");
                                exception = ex;
                            }
                            await Task.Delay(100);
                        }
                        if (retryNum-- <= 0) break;
                    }
                    if (exception != null)
                    {
                        return;
                    }
                    this.JieSuanStep = YBJieSuanStep.JieSuan;
                }
                #endregion

                Dictionary<string, object> dictionary;
                #region 结算
                string jieSuanId = ""; //his结算id
                if (JieSuanStep == YBJieSuanStep.JieSuan)
                {
                    // The pre-settlement insurance total replaces YiBaoCost, so Pay and PayText
                    // are recomputed from what insurance will actually cover before they are
                    // written to the settlement map.
                    this.YiBaoCost = this.JieSuanInfo.YBTotalPay;
                    this.BuildPay();

                    //结算参数
                    dictionary = new Dictionary<string, object>();
                    // Parameter map for the HIS settlement call; its keys are what
                    // PatientCostApi.Settlement receives, and it also carries the whole
                    // pre-settlement result serialized as JSON under YBCharge.
                    dictionary["CostType"] = PatientInfo.MedicalTypeCode;
                    dictionary["PersonCode"] = PatientInfo.PersonCode;
                    dictionary["BaoXianCode"] = PatientInfo.YbRegisterCode;
                    dictionary["YouHui"] = this.YouHui;
                    dictionary["Cost"] = this.Cost;
                    dictionary["YBCost"] = JieSuanInfo.YBTotalPay;
                    dictionary["YBOtherCost"] = JieSuanInfo.YBOtherCost;
                    // Only one of Pay and BackPay is non-zero: with the earlier example of 200 to
                    // refund, Pay is 0 and BackPay 200, so the payment service below is asked for
                    // 0.
                    if ("支付".Equals(this.PayText))
                    {
                        dictionary["Pay"] = Pay;
                        dictionary["BackPay"] = 0;
                    }
                    else
                    {
                        dictionary["Pay"] = 0;
                        dictionary["BackPay"] = Pay;
                    }
                    dictionary["Remark"] = this.Remark;
                    dictionary["Invoice"] = FaPiao;
                    dictionary["YBTongChouCost"] = JieSuanInfo.YBTongChouCost;
                    dictionary["BackYBCost"] = 0;
                    dictionary["YBGeRenCost"] = JieSuanInfo.YBGeRenCost;
                    dictionary["JieSuanId"] = this.JieSuanInfo.JieSuanId;
                    dictionary["InhospitalType"] = 3;
                    dictionary["LeaveDiagCode"] = this.PatientInfo.LeaveDiagCode;
                    dictionary["LeaveDiagName"] = this.PatientInfo.LeaveDiagName;
                    dictionary["YuJiaoJin"] = this.YuJiaoJin;
                    // The flag string is the inverse of the switch: "0" when invoicing is enabled,
                    // "1" when it is off.
                    dictionary["IsInvoice"] = HisContext.his.IsInvoiceEnable ? "0" : "1";
                    dictionary["InvoiceId"] = invoiceId;
                    dictionary["PayMode"] = 0;
                    dictionary["PayType"] = this.PayType;
                    dictionary["YBGeRenAccountPay"] = JieSuanInfo.HospitalPay;
                    dictionary["PayState"] = 2;
                    dictionary["RegisterId"] = PatientInfo.RegisterId;
                    dictionary["HospitalCode"] = HisContext.his.HospitalCode;
                    // Prefers the time reported by the insurance settlement and falls back to the
                    // time stamped for status 1.
                    dictionary["JieSuanDate"] = this.JieSuanInfo.JieSuanTime ?? jieSuanTime;
                    dictionary["YBCharge"] = JsonConvert.SerializeObject(JieSuanInfo);
                    dictionary["BingZhong"] = JieSuanInfo.BingZhong;
                    dictionary["BingZhongCode"] = JieSuanInfo.BingZhongCode;
                    dictionary["BingZhongType"] = JieSuanInfo.BingZhongType;
                    dictionary["PoorObject"] = JieSuanInfo.PoorObject;
                    this.WaitMessage = "结算中...";

                    exception = null;
                    PayResultModel payResultModel = null;
                    #region 发起his支付
                    try
                    {
                        // The pay type string selects the payment service, parsed as an int with 0
                        // when it is not numeric; a result with PaySuccess false is turned into an
                        // exception so the rollback below runs.
                        var resultModel = await PayService.New(NumberUtil.ToInt(PayType, 0)).Pay(this.Fragment, dictionary["RegisterId"].ToString(), PatientInfo.Name, "zyzf", NumberUtil.ToDecimal(dictionary["Pay"]));
                        payResultModel = resultModel;
                        if (!payResultModel.PaySuccess)
                        {
                            throw new Exception("支付失败");
                        }
                        // The order number goes into the HIS record and is what a refund later
                        // uses.
                        dictionary["OrderNo"] = payResultModel.OrderNo;
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                    }
                    #endregion

                    #region 调用his结算
                    if (exception == null)
                    {
                        WaitMessage = "结算中...";
                        // Five attempts, following the counter trace above; unlike the status
                        // loops no alert is shown per failure, and a final failure falls through
                        // to the rollback.
                        retryNum = 4;
                        while (true)
                        {
                            try
                            {
                                // The HIS settlement is written once; after it succeeds only the
                                // insurance confirm is retried, so a confirm failure does not
                                // write the settlement again.
                                if (string.IsNullOrEmpty(jieSuanId))
                                {
                                    var cnt = await PatientCostApi.Settlement(dictionary);
                                    // The returned value becomes the HIS settlement id used later
                                    // for the electronic invoice and the invoice print.
                                    jieSuanId = cnt + "";
                                }
                                //医保提交结算
                                this.YBService.ZhuYuanJieSuanConfirm(this.YBZhuYuanPatient, this.JieSuanInfo);
                                exception = null;
                                break;
                            }
                            catch (Exception ex)
                            {
                                log.Error($"结算出现异常=[{ex.Message}]重试次数[{retryNum + 1}] ");
                                if (retryNum == 0)
                                {
                                    exception = ex;
                                }
                                await Task.Delay(100);
                            }
                            if (retryNum-- <= 0) break;
                        }
                    }
                    #endregion

                    // Rollback runs when payment failed or the settlement/confirm attempts ran
                    // out: refund first, then undo the insurance settlement.
                    if (exception != null)
                    {
                        #region his退款
                        // payResultModel is set whenever the pay call returned, so a refund is
                        // attempted for that order even when PaySuccess was false; if the pay call
                        // itself threw, there is nothing to refund.
                        if (payResultModel != null)
                        {
                            try
                            {
                                var b = await PayService.New(NumberUtil.ToInt(PayType, 0)).Refund(this.Fragment, payResultModel.OrderNo);
                                if (b == false)
                                {
                                    throw new Exception("退款失败");
                                }
                            }
                            catch (Exception ex2)
                            {
                                Console.WriteLine(ex2.Message);
                                // A refund failure does not stop the insurance undo; the order
                                // number is shown and logged for manual handling.
                                WdWinUtils.Alert($"自动退款失败，请保护现场，手动退款，退款单号:" + payResultModel.OrderNo, "错误");
                                log.Error($"进入退款逻辑，准备退款病人姓名:{PatientInfo.Name},住院号:{PatientInfo.RegisterId},退款单号:{payResultModel.OrderNo}");
                            }
                        }
                        #endregion

                        #region 退医保
                        // The insurance undo gets three attempts; if all fail the step stays
                        // JieSuan and the click ends with the error.
                        retryNum = 2;
                        exception = null;
                        while (true)
                        {
                            try
                            {
                                this.YBService.ZhuYuanJieSuanUndo(this.YBZhuYuanPatient);
                                exception = null;
                                break;
                            }
                            catch (Exception ex)
                            {
                                log.Error($"结算出现异常=[{ex.Message}]重试次数[{retryNum + 1}] ");
                                if (retryNum == 0)
                                {
                                    exception = ex;
                                }
                                await Task.Delay(100);
                            }
                            if (retryNum-- <= 0) break;
                        }
                        #endregion
                        if (exception != null)
                        {
                            WdWinUtils.Alert($"出现异常:{exception.Message}", "错误");
                            return;
                        }
                        WdWinUtils.Alert("结算中断请重新开始结算。。", "错误");
                        //如果是共济直接关闭窗口
                        if (this.YBZhuYuanPatient.IsGongJi)
                        {
                            this.Fragment.Close();
                            return;
                        }

                        // Back to Init, so the next click repeats the server checks, status
                        // marking and pre-settlement with fresh values.
                        this.JieSuanStep = YBJieSuanStep.Init;
                        return;
                    }

                    //标识病人结算成功并且已经将值写库
                    this.IsFinished = true;
                    //设置下一个结算步骤
                    this.JieSuanStep = YBJieSuanStep.Finish;
                    dictionary = null;
                    payResultModel = null;
                }
                #endregion

                #region 获取结算信息
                if (this.JieSuanStep == YBJieSuanStep.Finish)
                {
                    #region 更新项目明细
                    // The settled result is published as YuJieSuan, then item details are
                    // refreshed; errors in that refresh are shown but do not stop the remaining
                    // steps.
                    this.YuJieSuan = this.JieSuanInfo;
                    await UpdateUploadCostInfo();
                    #endregion

                    #region 开具电子发票
                    // Electronic invoicing runs when the parameter is "0"; on failure the dialog
                    // closes and the printing, settlement sheet, DRG and upload steps are skipped.
                    if (string.Equals(HisUtils.GetElectronicInvoiceParam(), "0"))
                    {
                        try
                        {
                            var invoice = new InvoiceInfo();
                            invoice.JieSuanID = jieSuanId;
                            invoice.InvoiceNo = invoiceId;
                            InvoiceService.New().ZyJieSuanKaiPiao(invoice);
                            WdWinUtils.Alert("开票成功", "错误");
                        }
                        catch (Exception ex)
                        {
                            WdWinUtils.Alert("开票失败:" + ex.Message, "错误");
                            this.Fragment.Close();
                            return;
                        }
                    }
                    #endregion

                    #region 直接打印发票
                    if (WdWinUtils.AskYesNo("是否直接打印发票", "提示") == MessageBoxResult.Yes)
                    {
                        // The electronic invoice is printed only when electronic invoicing is on
                        // and a print target exists; otherwise the paper invoice is printed with
                        // the discharge department, or the admission department when none is set,
                        // looked up in KeShiMap.
                        if (string.Equals(HisUtils.GetElectronicInvoiceParam(), "0") && InvoiceService.New().IsHavePrint())
                        {
                            InvoiceService.New().Print(jieSuanId, SysConstant.ZY, false);
                        }
                        else
                        {
                            string roomId = "";
                            if (!string.IsNullOrEmpty(PatientInfo.LeaveDeptId))
                            {
                                roomId = Domain.KeShiMap[PatientInfo.LeaveDeptId].ToString();
                            }
                            else
                            {
                                roomId = Domain.KeShiMap[PatientInfo.EnterDeptId].ToString();
                            }
                            // The SexMap, PatientCostTypeMap and KeShiMap lookups throw on a
                            // missing key, as does MedicalTypeCode.Value when it is null; such
                            // errors land in the outer catch after the settlement is already
                            // recorded.
                            await ZhuYuanPrintUtil.PrintFaPiao(PatientInfo.RegisterId, PatientInfo.ZyCode, PatientInfo.EnterTime?.ToString("yyyy-MM-dd"), PatientInfo.LeaveTime?.ToString("yyyy-MM-dd"), PatientInfo.Name, Domain.SexMap[PatientInfo.Sex].ToString(), PatientInfo.YiLiaoIdNo, PatientInfo.IdNo, PatientInfo.BedNo, Domain.PatientCostTypeMap[PatientInfo.MedicalTypeCode.ToString()].ToString(), PatientInfo.Days.ToString(), roomId, false, "7*24", PatientInfo.Remark, PatientInfo.MedicalTypeCode.Value, PatientInfo.YbRegisterCode, PatientInfo.EmpName, new string[10], "");
                        }
                    }
                    #endregion

                    #region 自动打印结算单
                    // The settlement sheet is offered only when SYS_PA_100119 is "0", and it is
                    // built from freshly loaded patient data rather than the in-memory
                    // JieSuanInfo.
                    if ("0".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100119, "", false)) && WdWinUtils.AskYesNo("是否打印医保结算单", "提示") == MessageBoxResult.Yes)
                    {
                        var yBZhuYuanNewestInfo = await ZhuYuanCostApi.BuildYBPatientWithProperty(Domain, YBZhuYuanPatient.ZhuYuanNo);
                        this.YBService.PrintZhuYuanJieSuan(yBZhuYuanNewestInfo);
                    }

                    #endregion

                    #region DRG 上报

                    // The DRG upload runs when SYS_PA_100253 is "0", using the inpatient number
                    // and the domain's user map.
                    if ("0".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100253, "", false)))
                    {
                        await PatientBLHomeExportFgmVM.UploadDrg(ZhuYuanNo, "", Domain.UserMap);
                    }
                    #endregion

                    #region 项目明细上传
                    // Needs both the hospital-code check from Init and the user option; it fetches
                    // the patient's sale details in state "2" and uploads them, clearing each
                    // record's UploadXSMxState in the callback.
                    if (IsEnalbeUploadTC && IsUploadTC)
                    {
                        // int.Parse throws on a non-numeric insurance code, and that error reaches
                        // the outer catch.
                        var service = YBJinXiaoCunService.New(int.Parse(HisUtils.GetYbCode()));
                        var list = (await service.ListPatientXiaoShouDetail(new Dictionary<string, object>
                        {
                            { "HospitalCode", HisContext.his.HospitalCode },
                            { "ZyCode", PatientInfo.RegisterId },
                            { "DetailIds","" },
                            { "DetailState","2"},
                            { "YbCode",HisUtils.GetYbCode() }

                        }, 99999, 0)).DataList;

                        await service.UploadXiaoShou("2", PatientInfo.RegisterId, list, true, (index, record) =>
                        {
                            ((dynamic)record).UploadXSMxState = null;
                        }, true);
                    }

                    #endregion
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any error not handled above is shown both as an alert and as the dialog's error
                // message; the step keeps whatever value it had reached, so the next click resumes
                // from there.
                WdWinUtils.Alert("结算出现错误" + ex.Message, "错误");
                this.ShowErrorMsg(("结算出现错误" + ex.Message));
            }
            finally
            {
                // Runs on every exit, including the early returns inside try, so the guard flag
                // and the wait text are always reset.
                IsDoingSettlement = false;
                WaitMessage = null;
            }
        }

        /// <summary>
        /// 更新项目明细
        /// </summary>
        /// <returns></returns>
        private async Task UpdateUploadCostInfo()
        {
            try
            {
                // Failures are reported but not rethrown, so the settlement finish steps continue.
                await UploadCostDetailToYBMgrFgmVM.AutoUpdateInfo(this.ZhuYuanNo);
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("处理动态字段出现错误" + ex.Message);
            }
        }

        /// <summary>
        /// 刷新发票
        /// </summary>
        /// <param name="obj"></param>
        private async void OnRefreshFaPiaoCommand(object obj)
        {
            // An existing number is replaced only after the user confirms; declining leaves FaPiao
            // unchanged.
            if (!string.IsNullOrEmpty(this.FaPiao))
            {
                if (WdWinUtils.AskYesNo("系统中已存在发票号码，是否进行刷新?", "提示") != MessageBoxResult.Yes) return;
            }

            try
            {
                //申请发票
                this.FaPiao = await MenZhenZhuYuanApi.NewTicketNo(2);
            }
            catch (Exception ex)
            {
                // Errors keep the old number and are shown instead of escaping the async void
                // handler.
                this.ShowErrorMsg("获取发票出现错误：" + ex.Message);
            }
        }

        /// <summary>
        /// 关闭时撤销未完成的医保结算
        /// </summary>
        public void OnClosing()
        {
            try
            {
                // The undo runs only when no settlement was started (step Init) or the dialog is
                // pre-settlement only; at later steps nothing is undone here.
                if (IsOnlyYuJieSuan || JieSuanStep == YBJieSuanStep.Init)
                {
                    YBService.ChuYuanUndo(YBZhuYuanPatient);
                }
            }
            catch (YBException ex)
            {
                // Errors are shown, not rethrown, so the close goes ahead.
                WdWinUtils.Alert("撤销医保出院登记出现错误：" + ex.Message, "错误");
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert("关闭医保结算出现错误：" + ex.Message, "错误");
            }
        }

    }
}
