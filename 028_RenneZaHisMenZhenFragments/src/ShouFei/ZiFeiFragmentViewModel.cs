/*
 * Drives the self-pay settlement dialog for an outpatient charge. Init fills the amount, patient
 * and invoice fields from the caller's param dictionary, loads the payment types and picks an
 * invoice number. The amount properties recompute one another in their setters, and choosing a
 * payment type can rewrite the discount. OnCommandSettlement checks the inputs, writes the
 * settlement values into param, optionally checks the invoice number and then loads the diagnosis
 * list. MzSettlement then runs the third-party payment and posts the settlement, so diagList must
 * be loaded before it runs; on success param goes back to the caller through
 * ActionFragmentSuccClosed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.ThirdParty.Interface.ElectronicInvoice;
using RenneZa.ThirdParty.Interface.Pay;
using RenneZa.ThirdParty.Interface.Pay.Model;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments.ShouFei
{
    using His = global::RenneZa.His.Common.His;
    using MzSettlementEntity = global::RenneZa.His.Models.Db.MzSettlement;

    /// <summary>
    /// Holds its working state in the param dictionary passed to Init and in diagList. Settlement
    /// values are written into that dictionary, which goes to the server request and to the success
    /// callback.
    /// </summary>
    public class ZiFeiFragmentViewModel : ListViewModel<Object>
    {
        /// <summary> 执行参数 </summary>
        private Dictionary<string, Object> param;
        /// <summary> 界面  </summary>
        public ZiFeiFragment Fragment;
        /// <summary> 诊断列表 </summary>
        private List<Object> diagList;
        /// <summary> 结算命令 </summary>
        public ActionCommand CommandSettlement
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary> 关闭界面命令 </summary>
        public ActionCommand CommandClose
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary> 是否门诊部 </summary>
        public Boolean IsOutline
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary> 病人姓名 </summary>
        public String SickName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary> 性别 </summary>
        public String Sex
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary> 发票号码 </summary>
        public String FPHM
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary> 总费用 </summary>
        public decimal ZongFeiYong
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }
        /// <summary> 应收金额 </summary>
        public decimal YingShouJinE
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }
        /// <summary> 优惠减免 </summary>
        public String YouHuiJianMian
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // Recomputes the received amount, the cash fields and the change from the new
                // discount. With YingShouJinE 100 and a discount of "0.5", ShiShouJinE becomes
                // 99.5, ShouKuanXianJin "99.5", XianJinZhiFu 99.5 and TuiKuan 0.
                ShiShouJinE = YingShouJinE - NumberUtil.ToDecimal(value);
                // The ShouKuanXianJin setter computes TuiKuan against the old XianJinZhiFu, so
                // TuiKuan is set again below once XianJinZhiFu holds the new amount.
                ShouKuanXianJin = ShiShouJinE.ToString();
                XianJinZhiFu = ShiShouJinE;
                TuiKuan = NumberUtil.ToDecimal(ShouKuanXianJin) - XianJinZhiFu;
            }
        }
        /// <summary> 实收金额 </summary>
        public decimal ShiShouJinE
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }
        /// <summary> 现金支付 </summary>
        public decimal XianJinZhiFu
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }
        /// <summary> 收款现金 </summary>
        public String ShouKuanXianJin
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // The change is the cash tendered minus the cash due. With XianJinZhiFu 99.5 and
                // "100" entered, TuiKuan is 0.5, and a negative result is rejected by
                // ValidateSettlement.
                TuiKuan = NumberUtil.ToDecimal(value) - XianJinZhiFu;
            }
        }
        /// <summary> 退款 </summary>
        public decimal TuiKuan
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }
        /// <summary> 付款方式 </summary>
        public Dictionary<Object, Object> PayTypeDict
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary> 选中索引 </summary>
        public int SelIndexPayType
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }
        /// <summary> 选中值 </summary>
        public String SelValuePayType
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // A new payment type can reset YouHuiJianMian through ValuePayChange, which in
                // turn recomputes every amount field.
                ValuePayChange(value);
            }
        }
        /// <summary> 执行号码 </summary>
        public String MZHM
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary> 是否启用发票号码 </summary>
        public Boolean IsEnabledFPHM
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否使用线上开票
        /// </summary>
        public Boolean IsOnlineInvoice
        {
            get { return GetBool(); }
            set
            {
                SetValue(value);
                // Saves the chosen invoice mode to local configuration, as "1" for online and "01"
                // for offline, except when the electronic invoice parameter is "01".
                if (!"01".Equals(HisUtils.GetElectronicInvoiceParam()))
                {
                    HisConfiguration.SetConfig(SysConfigKey.IS_ONLINE_INVOICE_MENZHEN, IsOnlineInvoice ? "1" : "01");
                }
            }
        }
        /// <summary>
        /// 是否显示发票开票方式
        /// </summary>
        public Boolean IsShowInvoiceMode
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 初始化门诊收费界面
        /// </summary>
        /// <param name="param">参数</param>
        internal async void Init(Dictionary<String, Object> param)
        {
            try
            {
                Loading?.Show("正在初始化...");
                // Copies the global outpatient-department flag; when it is set, MzSettlement shows
                // a message instead of completing.
                IsOutline = RenneZa.His.Common.His.IsOutline;
                this.param = param;
                // The param dictionary must hold FyRow.JE, MzRegister.NAME, MzRegister.SEX and
                // MzRegister.MZHM. A missing key throws and falls into the catch below, which
                // alerts and closes the dialog.
                ZongFeiYong = NumberUtil.ToDecimal(param[FyRow.JE]);
                YingShouJinE = ZongFeiYong;
                ShiShouJinE = ZongFeiYong;
                XianJinZhiFu = ZongFeiYong;
                // XianJinZhiFu is already set, so this setter computes TuiKuan as 0 for the
                // starting state.
                ShouKuanXianJin = ZongFeiYong.ToString();
                SickName = param[MzRegister.NAME].ToString();
                Sex = HisUtils.GetSexName(param[MzRegister.SEX].ToString());
                List<BasePayType> list = await BasePayTypeApi.List(RenneZa.His.Common.His.his.HospitalCode, SysConstant.MZ);
                // The keys are pay codes and the values are display names. Duplicate pay codes
                // make ToDictionary throw, which the catch turns into an alert and a close.
                PayTypeDict = list.ToDictionary(payType => (Object)payType.PayCode, payType => (Object)payType.PayName);
                SelIndexPayType = 0;
                MZHM = param[MzRegister.MZHM].ToString();
                IsEnabledFPHM = true;
                IsShowInvoiceMode = true;
                //开票方式默认为离线，配置有则显示配置，没配置则从收费参数默认取
                if ("01".Equals(HisUtils.GetElectronicInvoiceParam()))
                {
                    // When the parameter is "01", the mode choice is hidden and IsOnlineInvoice is
                    // left unchanged, so nothing is written to configuration.
                    IsShowInvoiceMode = false;
                }
                else
                {
                    // A locally saved choice takes priority. Only an empty or blank value falls
                    // back to the electronic invoice parameter.
                    String config = HisConfiguration.GetConfig(SysConfigKey.IS_ONLINE_INVOICE_MENZHEN, "");
                    if (string.IsNullOrWhiteSpace(config))
                    {
                        //没配置，从参数取
                        IsOnlineInvoice = "1".Equals(HisUtils.GetElectronicInvoiceParam());
                    }
                    else
                    {
                        //有配置，以配置为准
                        IsOnlineInvoice = "1".Equals(config);
                    }
                }

                // With the electronic invoice parameter "1" and an invoice service that uses
                // invoice numbers, the number comes from that service and the field is locked.
                // Otherwise the next number is read through CommUtil.GetFPcode and stays editable.
                if ("1".Equals(HisUtils.GetElectronicInvoiceParam()) && InvoiceService.New().IsUseInvoiceNo())
                {
                    this.FPHM = InvoiceService.New().GetElectronicInvoiceNo(SysConstant.MZ);
                    this.IsEnabledFPHM = false;
                }
                else
                {
                    this.FPHM = await CommUtil.GetFPcode((short)SysConstant.MZ);
                }
                // Here the result is not used. The call only warns the user when invoices are
                // required but no number could be obtained, and the same check blocks
                // OnCommandSettlement later.
                IsUseFaPiao();
        
            }
            catch (Exception ex)
            {
                // Errors whose message contains ReadFphmErrorExtension.StartsMessage are only
                // reported, and the dialog stays open. Any other error alerts and closes the
                // fragment.
                if (ex.Message.Contains(ReadFphmErrorExtension.StartsMessage))
                {
                    Messager?.Error(ex.Message);
                }
                else
                {
                    WdWinUtils.Alert(ex.Message, "提示");
                    Fragment.Close();
                }
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 判断是否使用发票
        /// </summary>
        /// <returns>是否使用发票</returns>
        private Boolean IsUseFaPiao()
        {
            // A value of "1" for SYS_PA_100080 means invoices are required. In that case a blank
            // FPHM fails the check, and with any other value it passes.
            if ("1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100080))
                && string.IsNullOrWhiteSpace(FPHM))
            {
                WdWinUtils.Alert("本单位参数设置为有发票,但是您的发票号码不够请先领取发票,再收费！", "提示");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证结算窗口参数
        /// </summary>
        /// <returns>参数是否合法</returns>
        private Boolean ValidateSettlement()
        {
            // Runs the checks in order and stops at the first failure, showing its message.
            if (NumberUtil.ToDecimal(YouHuiJianMian) < 0)
            {
                ShowInfoMsg("优惠减免钱不能小于0");
                return false;
            }
            if (NumberUtil.ToDecimal(ShouKuanXianJin) < 0)
            {
                ShowInfoMsg("收款现金金额不能小于0");
                return false;
            }
            // A negative TuiKuan means the cash tendered is less than XianJinZhiFu.
            if (TuiKuan < 0)
            {
                ShowInfoMsg("收款现金金额不能小于结算金额");
                return false;
            }
            // Up to 12 characters after trimming are accepted.
            if (FPHM.Trim().Length > 12)
            {
                ShowInfoMsg("发票号码只能小于12位！");
                return false;
            }
            // ShiShouJinE is derived as YingShouJinE minus the discount, so the sum normally
            // equals the total. For example, 99.5 + 0.5 = 100 passes against a total of 100.
            if (ZongFeiYong < NumberUtil.ToDecimal(YouHuiJianMian) + NumberUtil.ToDecimal(ShiShouJinE))
            {
                ShowInfoMsg("您的优惠减免钱不能大于实退金额……");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检验发票号码
        /// </summary>
        /// <returns>错误信息</returns>
        private async Task<String> ValidateFphm()
        {
            // The returned string is what CommUtil.checkMZFP leaves in errMsg, and
            // OnCommandSettlement uses it as invoiceSeq. An empty result makes the caller stop.
            String errMsg = "";
            if (FPHM is null || FPHM.Trim() == "")
            {
                // A blank number returns the empty string, so the settlement is abandoned after
                // the alert.
                WdWinUtils.Alert("发票号码不能为空", "提示");
                return errMsg;
            }

            // When the check fails, a fresh number replaces FPHM so that the user can retry with
            // it.
            if (!CommUtil.checkMZFP((short)SysConstant.MZ, FPHM, ref errMsg))
            {
                //发票重复
                Loading?.Show("发票重复。已自动获取新发票");
                FPHM = await CommUtil.GetFPcode((short)SysConstant.MZ);
                return errMsg;
            }

            // Only after a successful check is the number recorded in param, under both the "FPHM"
            // and "JSHM" keys.
            param["FPHM"] = FPHM;
            param["JSHM"] = FPHM;
            return errMsg;
        }

        /// <summary>
        /// 保存数据并结算
        /// </summary>
        private async Task MzSettlement(string invoiceSeq)
        {
            //第三方缴费
            PayResultModel result = await PayService.New(NumberUtil.ToInt(SelValuePayType)).Pay(Fragment, param[MzRegister.NO].ToString(), param[MzRegister.NAME].ToString(), CommArgs.SKLXSelectPayClassification, NumberUtil.ToDecimal(param[MedicalSettlement.TOTAL_COST]));

            // The payment above is charged through the provider for the selected pay type code and
            // the total cost in param. When PaySuccess is false, the method returns without saving
            // anything or showing a message.
            if (result.PaySuccess)
            {
                // The caller must supply a MzSettlement entity in param. Invoice, order number,
                // pay type, discount and received amount are overwritten, and all insurance and
                // credit amounts are zeroed for this self-pay settlement.
                MzSettlement settlement = param[MzSettlementEntity.TABLE_NAME] as MzSettlement;
                settlement.InvoiceNo = FPHM;
                settlement.PayOrderNo = result.OrderNo;
                settlement.IsSettlement = (long)CommArgs.IS_SETTLEMENT.IsSettlement;
                settlement.PayType = NumberUtil.ToInt(SelValuePayType);
                settlement.DiscountReduction = NumberUtil.ToDecimal(YouHuiJianMian);
                settlement.GuaZhangMoney = 0;
                settlement.ShiShouMoney = ShiShouJinE;
                settlement.CheckPay = 0;
                settlement.YbReimburse = 0;
                settlement.YbLargeOverall = 0;
                settlement.YbBasicOverall = 0;
                settlement.YbAccountPay = 0;
                settlement.YbOtherReimburse = 0;
                settlement.YbGongWuYuanFitZhu = 0;

                // The fee lines are sent unchanged from the list the caller placed in param.
                List<MzSettCostViewModel> prices = param[MzPrice.TABLE_NAME] as List<MzSettCostViewModel>;
                String qtDiagCode, qtDiagName;
                // Builds the comma-joined extra diagnosis code and name strings from diagList.
                GetQtDiag(diagList, out qtDiagCode, out qtDiagName);
                settlement.OtherDiseaseCode = qtDiagCode;
                settlement.OtherDiseaseName = qtDiagName;
                // Sends the settlement, the fee lines, the module parameters, the operator and the
                // diagnoses in a single JSON request. This call is outside the try below, so its
                // exceptions reach OnCommandSettlement's catch.
                ResponseEntityV2 response = await ServiceRequestV2.Post("MzSettlement/Settlemt")
                    .Json()
                    .Add(MzSettlementEntity.TABLE_NAME, settlement, true)
                    .Add(MzPrice.TABLE_NAME, prices, true)
                    .Add(FeeCostViewRow.CONSUMER_ACCOUNT_PAYMENTS_STUTAS)
                    .Add(FeeCostViewRow.CONSUMER_ACCOUNT_PAYMENTS_SMDS)
                    .Add(FeeCostViewRow.CONSUMER_ACCOUNT_PAYMENTS_SFHDM)
                    .Add(FeeCostViewRow.CONSUMER_ACCOUNT_PAYMENTS_FYXX)
                    .Add(FeeCostViewRow.CONSUMER_ACCOUNT_PAYMENTS_GZLSHRS)
                    .Add(FeeCostViewRow.CONSUMER_ACCOUNT_PAYMENTS_GX)
                    .Add(FeeCostViewRow.CONSUMER_ACCOUNT_PAYMENTS_QX, param[FeeCostViewRow.CONSUMER_ACCOUNT_PAYMENTS_QX])
                    .Add(FeeCostViewRow.CONSUMER_ACCOUNT_PAYMENTS_QYTZXX, HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100079, "01"))
                    .Add(FeeCostViewRow.CONSUMER_ACCOUNT_PAYMENTS_YDJZFS, HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100040))
                    .Add(FeeCostViewRow.CONSUMER_ACCOUNT_PAYMENTS_GZLSHDXMENZ, SysConstant.IsUseDictBelvoVan)
                    .Add(FeeCostViewRow.CONSUMER_ACCOUNT_USE_INVOTE, HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100080, "01"))
                    .Add(MzSettlementEntity.INVOICE_SEQ, invoiceSeq)
                    .Add(MzSettlementEntity.OPERATOR, RenneZa.His.Common.His.his.UserId)
                    .Add(MzSettlementEntity.OPERATOR_NAME, RenneZa.His.Common.His.his.UserName)
                    .Add(FeeCostViewRow.CONSUMER_ACCOUNT_PAYMENTS_OTHER_DISEASE_CODE, qtDiagCode)
                    .Add(FeeCostViewRow.CONSUMER_ACCOUNT_PAYMENTS_OTHER_DISEASE_NAME, qtDiagName)
                    .Add(FeeCostViewRow.CONSUMER_ACCOUNT_PAYMENTS_DIAG_LIST, diagList)
                    .Add(CommArgs.XTRideHospitalCode, RenneZa.His.Common.His.his.HospitalCode)
                    .RequestAsync();

                try
                {
                    if (!IsOutline)
                    {
                        if (response.Status)
                        {
                            // The server's fee result is stored in param before param is passed to
                            // the success callback.
                            param[FeeCostViewRow.TABLE_NAME] = response.One<String>(FeeCostViewRow.TABLE_NAME, true);
                            // The used invoice number is kept on RenneZa.His.Common.His.his after a successful
                            // settlement.
                            RenneZa.His.Common.His.his.MZInvoiceCode = FPHM;
                            // The callback runs before the fragment closes, so the caller gets
                            // param while the dialog still exists.
                            Fragment.ActionFragmentSuccClosed?.Invoke(param);
                            Fragment.Close();
                        }
                        else
                        {
                            WdWinUtils.Alert(response.Message, "提示");
                        }
                    }
                    else
                    {
                        // In outpatient-department mode, the server's answer is not applied and
                        // the dialog stays open.
                        WdWinUtils.Alert("处方门诊部暂时不能使用此功能！", "提示");
                    }
                }
                catch (Exception ex)
                {
                    WdWinUtils.Alert(ex.Message, "提示");
                }
            }
        }

        /// <summary>
        /// 结算命令
        /// </summary>
        /// <param name="obj">命令参数</param>
        internal async void OnCommandSettlement(Object obj)
        {
            // The checks run in order: invoice availability first, then the required fields from
            // the base validation, then the amounts. Any failure returns before the try, so the
            // loading indicator is never touched.
            if (!IsUseFaPiao())
            {
                return;
            }
            //验证界面必填项
            if (!this.ValidateWithMessage())
            {
                return;
            }
            if (!ValidateSettlement())
            {
                return;
            }

            try
            {
                // Only for hospital codes starting with that prefix, and only when the cash is
                // above zero, the user must confirm the amount. decimal.Parse throws on text that
                // is not numeric, and the catch below reports it.
                if (RenneZa.His.Common.His.his.HospitalCode.StartsWith("10000001") && !string.IsNullOrWhiteSpace(ShouKuanXianJin) && decimal.Parse(ShouKuanXianJin) > 0)
                {
                    if (WdWinUtils.AskYesNo("本次实收金额：" + ShouKuanXianJin + "，是否确认结算收费？") != System.Windows.MessageBoxResult.Yes)
                    {
                        return;
                    }
                }

                //配置结算参数
                param[FeeCostViewRow.YOUHUIJIANMIAN] = NumberUtil.ToDecimal(YouHuiJianMian);
                // These entries describe a settled, unchecked self-pay record with no credit and
                // no insurance. They travel in param to the success callback.
                param[MzSettlementEntity.IS_SETTLEMENT] = (int)CommArgs.IS_SETTLEMENT.IsSettlement;
                param[MzSettlementEntity.GUAZHANG_MONEY] = 0;
                param[FeeCostViewRow.ACCOUNT_COSTS] = ShiShouJinE;
                param[MzSettlementEntity.PAY_WAY] = SelValuePayType;
                // Looks up the display name by the selected value. A value that is not a key
                // throws, and the catch below reports it.
                param[MzSettlementEntity.PAY_TYPENAME] = PayTypeDict[SelValuePayType];
                param[MzSettlementEntity.CHECK_PAY] = (int)CommArgs.CheckPay.NoCheckPay;
                // Stores the lower-cased pinyin code of the patient name.
                param["pyCode"] = PyWbCode.getPyCode(param[MzRegister.NAME].ToString()).ToLower();

                param[MzSettlementEntity.ZYZTASSURANCEMENZ] = 0;
                param[MzSettlementEntity.IS_FENJIE_ZF] = 0;
                param[MzSettlementEntity.YUNLIANG6XSHYONGYAO] = 0;
                param[MzSettlementEntity.YUNLIANG4XSHYONGYAO] = 0;
                param[MzSettlementEntity.ZYJJZFBLZFHSTSYL] = 0;
                param[MzSettlementEntity.ZYJJZFBLZFHSTSZFTSYL] = 0;

                param[MzSettlementEntity.YB_REIMBURSE] = 0;
                // INVOICE_SEQ is reset in param, and invoiceSeq stays "" unless invoices are
                // required.
                param[MzSettlementEntity.INVOICE_SEQ] = "";
                String invoiceSeq = "";

                //集卡结算获取发票
                if ("1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100080)))
                {
                    // When invoices are required, the number is checked first, and a blank result
                    // ends the settlement without paying.
                    invoiceSeq = await ValidateFphm();

                    if (string.IsNullOrWhiteSpace(invoiceSeq))
                    {
                        return;
                    }
                }
                // Records the invoice number in param even when invoices are not required.
                param[OutPatientHisInvoin.FP_NO] = FPHM;
                this.Loading?.Show("正在取得诊断列表...");
                //获取诊断列表
                await GetDiagList();
                // GetDiagList must complete first, because MzSettlement reads diagList. If loading
                // fails, GetDiagList only alerts, and the settlement still runs with the previous
                // diagList, which is null on the first run.
                await MzSettlement(invoiceSeq);

            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
            finally
            {
                // Also runs after the early returns inside the try, so the loading indicator is
                // hidden in every case.
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 获取诊断列表
        /// </summary>
        private async Task GetDiagList()
        {
            try
            {
                // Loads the diagnoses recorded for the registration number in param, scoped to the
                // current hospital code.
                diagList = await ServiceRequestV2.Get("MzSettlement/GetMzSettlementDiagList")
                .Arg(CommArgs.ARG_NO, param[MzRegister.NO])
                .Arg(CommArgs.XTRideHospitalCode, RenneZa.His.Common.His.his.HospitalCode)
                .RequestList<Object>();
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
        }

        /// <summary>
        /// 取得其他诊断代码.
        /// </summary>
        private void GetQtDiag(dynamic ICDList, out String qtDiagCode, out String qtDiagName)
        {
            qtDiagCode = "";
            qtDiagName = "";
            // The first entry is skipped, so only entries from index 1 onward are joined. For
            // codes A, B and C the results are "B,C", and with fewer than two entries or a null
            // list both strings stay empty.
            if (ICDList != null && ICDList.Count > 1)
            {
                for (int i = 1; i < ICDList.Count; i++)
                {
                    // A separator is added only after something has been appended. An entry whose
                    // code and name are both blank adds no leading comma for the next entry.
                    if (!String.IsNullOrWhiteSpace(qtDiagCode) || !String.IsNullOrWhiteSpace(qtDiagName))
                    {
                        qtDiagCode += ",";
                        qtDiagName += ",";
                    }
                    qtDiagName += ICDList[i][MzDiagnose.DISEASE_NAME];
                    qtDiagCode += ICDList[i][MzDiagnose.DISEASE_CODE];
                }
            }
        }

        /// <summary>
        /// 关闭界面命令
        /// </summary>
        /// <param name="obj">事件参数</param>
        internal void OnCommandClose(Object obj)
        {
            // Closes without settling and without invoking the success callback.
            Fragment.Close();
        }

        /// <summary>
        /// 付款方式变更
        /// </summary>
        /// <param name="value">当前选中值</param>
        private void ValuePayChange(String value)
        {
            // Does nothing unless the module parameter SYS_PA_100352 matches as HaveHisParam
            // checks it with "1" and "01".
            if (!HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100352, "1", "01"))
            {
                return;
            }
            // For pay type "01", the discount is the part of ShiShouJinE below one tenth. For
            // 12.37, Math.Floor(123.7) / 10 gives 12.3, so the discount is "0.07". The base is the
            // current ShiShouJinE, not YingShouJinE.
            if ("01".Equals(value))
            {
                decimal realAmount = ShiShouJinE;
                decimal flooredAmount = Math.Floor(realAmount * 10) / 10;
                decimal diff = realAmount-flooredAmount;
                YouHuiJianMian = diff.ToString();
            }
            else
            {
                // Any other pay type clears the discount, which sets ShiShouJinE and the cash
                // fields back to YingShouJinE.
                YouHuiJianMian = "0";
            }
        }
    }
}
