/*
 * Backs a modal screen for managing an inpatient's advance deposits: it lists the deposit records
 * for the hospital and ZhuYuanNo, takes new deposits, refunds and voids a chosen entry, and prints
 * receipts. Init must run after PatientInfo, ZhuYuanNo, Domain and Fragment are set, since every
 * command reads them. A new deposit goes through a dialog, then an external payment service, then
 * the record API, and the external order is refunded if recording fails. Every command that
 * changes data ends by calling LoadData, which rebuilds CostList and Balance.
 */
using Newtonsoft.Json;
using Prism;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.ZhuYuan.Common.Utils;
using RenneZa.ThirdParty.Interface.Pay;
using RenneZa.ThirdParty.Interface.Pay.Model;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    using Common = RenneZa.Common;
    using His = RenneZa.His.Common.His;
    /// <summary>
    /// The view-model is bound through GetValue/SetValue properties; PatientInfo, Balance and
    /// Fragment are plain auto-properties.
    /// </summary>
    public class YuJiaoJinMgrFragmentVM : ModalViewModel
    {
        /**
         * 住院号
         */
        public string ZhuYuanNo { get => GetString(); set => SetValue(value); }
        /**
         * 收费记录明细
         */
        public List<ZyAdvancePaymentRecModel> CostList { get => (List<ZyAdvancePaymentRecModel>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// The entry that delete and the two print commands act on; each of them reports an error
        /// when it is null.
        /// </summary>
        public ZyAdvancePaymentRecModel Cost { get => (ZyAdvancePaymentRecModel)GetValue(); set => SetValue(value); }
        public PatientCostModel PatientInfo { get; set; }
        public ICommand JiaoFeiCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand DeleteCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand PreviewPrintCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand RefreshCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand PrintCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        /// <summary>
        /// Holds the sum of RemainMoney over CostList, recomputed by SumBalance.
        /// </summary>
        public decimal Balance { get; set; }
        /// <summary>
        /// Maps a user account to a display name, filled from the local user cache in Init and used
        /// to print the operator of an entry.
        /// </summary>
        public Dictionary<object, object> OperatorMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public Dictionary<object, object> StatusMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public string PatientInfoText { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// Supplies PayTypeMap for printing and is handed to the payment dialog.
        /// </summary>
        public CostDomain Domain { get => (CostDomain)GetValue(); set => SetValue(value); }
        /// <summary>
        /// Passed to the payment service on pay and refund calls.
        /// </summary>
        public YuJiaoJinMgrFragment Fragment { get; set; }

        public YuJiaoJinMgrFragmentVM() : base()
        {
            JiaoFeiCommand = new ActionCommand(OnJiaoFeiCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
            PreviewPrintCommand = new ActionCommand(OnPreviewPrintCommand);
            RefreshCommand = new ActionCommand(OnRefreshCommand);
            PrintCommand = new ActionCommand(OnPrintCommand);
            DebugDeleteCommand = new ActionCommand(OnDebugDeleteCommand);
            // The debug clear command is only offered when His.IsWeiHuOrg is true.
            IsShowDebug = His.IsWeiHuOrg;
        }

        public void Init()
        {
            try
            {
                // ToDictionary throws on a duplicate UserAcct; the catch below reports it and
                // LoadData is then never reached.
                OperatorMap = LocalCachedQuery<CachedUser>.New().Query().ToDictionary<CachedUser, object, object>(u => u.UserAcct, u => u.Name);
                // Keys are strings, so the mapping applies to values bound as "0" and "1", not to
                // the numeric Status used by the commands.
                StatusMap = new Dictionary<object, object>
                {
                    {"1", "已作废" },
                    {"0",  "已使用" }
                };
                // PatientInfo must be set before Init; if it is null the exception is reported as
                // an initialization error.
                PatientInfoText = string.Format("姓名：{0}    预交金余额：{1}", PatientInfo.Name, PatientInfo.Money);
                // LoadData is async void, so Init returns and clears WaitMessage before the
                // records arrive.
                LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("初始化预交金管理界面错误！" + ex.Message, Common.Constant.IconType.Error);
            }
            finally
            {
                WaitMessage = null;
            }
        }

        /// <summary>
        /// Replaces CostList with a fresh query and recomputes Balance; because it is async void,
        /// callers cannot await it, and its errors are shown here instead of reaching them.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                CostList = await ZyAdvancePaymentRecApi.List(His.his.HospitalCode, ZhuYuanNo);
                SumBalance();
                // The null-conditional count prints an empty number when the API returns null.
                ShowErrorMsg($"当前查询出{CostList?.Count}条记录！", Common.Constant.IconType.Info);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("查询已收费用记录错误！" + ex.Message, Common.Constant.IconType.Error);
            }
        }

        

        /// <summary>
        /// Rebuilds Balance from zero, skipping entries whose RemainMoney is null; for RemainMoney
        /// values 100, null and 50 the result is 150. An empty or null CostList gives 0.
        /// </summary>
        private decimal SumBalance()
        {
            Balance = 0;
            CostList?.ForEach(cost =>
            {
                if (cost.RemainMoney != null)
                {
                    this.Balance += (decimal)cost.RemainMoney;
                }
            });
            return Balance;
        }

        private void OnSearchCommand(object obj)
        {
            LoadData();
        }

        /// <summary>
        /// Runs the deposit flow: guard checks, input dialog, external payment, recording the
        /// deposit, an optional receipt, then a reload. Each stage that fails stops the flow before
        /// the later stages run.
        /// </summary>
        private async void OnJiaoFeiCommand(object obj)
        {
            if (!CheckOperate())
            {
                return;
            }
            try
            {
                PayYuJiaoJinFgm fgm = new PayYuJiaoJinFgm();
                PayYuJiaoJinFgmVM model = fgm.Model;
                model.PatientName = PatientInfo.Name;
                model.ZhuYuanNo = PatientInfo.RegisterId;
                model.ZyCode = PatientInfo.ZyCode;
                model.PayDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                model.PayUserName = PatientInfo.Name;
                // The dialog starts at zero; the amount the user enters is read back from
                // model.PayCost after it closes.
                model.PayCost = 0;
                model.Domain = Domain;
                model.Init();
                if (new FragmentDialog(fgm).ShowDialog() == true)
                {
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param["registerId"] = model.ZhuYuanNo;
                    param["deposit"] = model.PayCost;
                    param["patientName"] = model.PatientName;
                    param["payType"] = model.PayType; 
                    // The new remaining balance is the current total plus this deposit: with a
                    // balance of 150 and a payment of 200, remainMoney is 350. SumBalance is
                    // called here so Balance reflects the current CostList.
                    param["remainMoney"] = SumBalance() + model.PayCost; 
                    param["status"] = 0;

                    // Invoice and receipt numbers are only sent when the dialog shows the invoice
                    // section.
                    if (model.IsShowFaPiao)
                    {
                        param["invoiceNo"] = model.PiaoJuFaPiaoNo;
                        param["receiptNo"] = model.PiaoJuNo;
                    }

                    PayResultModel payResult = null;

                    try
                    {
                        // The payment type string is converted to an int with 0 as the fallback
                        // value and selects the payment service. A null result or any exception
                        // lands in the catch below and stops the flow before anything is recorded.
                        payResult = await PayService.New(NumberUtil.ToInt(model.PayType, 0)).Pay(Fragment, model.ZhuYuanNo, PatientInfo.Name, "缴费", model.PayCost);
                        if (payResult.PaySuccess)
                        {
                            param["payOrderNo"] = payResult.OrderNo;
                        }
                        else
                        {
                            // An unsuccessful payment returns without a message and without
                            // recording the deposit.
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        WdWinUtils.Alert("支付失败！" + ex.Message);
                        return;
                    }

                    int payRetry = 0;
                    Exception his = null;
                    long revenueId = 0;
                    // The loop runs at most once: success breaks out at once, and a recording
                    // failure refunds the order and then rethrows, so the deposit is never
                    // recorded twice.
                    while (true)
                    {
                        try
                        {
                            // Records the paid deposit; the returned id is printed on the receipt.
                            revenueId = await ZyAdvancePaymentRecApi.Pay(param);
                            break;
                        }
                        catch (Exception e)
                        {
                            his = e;
                            payRetry = 1;
                        }

                        if (payRetry == 1)
                        {
                            try
                            {
                                // Money was already taken, so a failed recording tries to reverse
                                // the external order. A false result or an exception both end in
                                // an alert that carries the order number for manual handling.
                                if (!await PayService.New(NumberUtil.ToInt(model.PayType, 0)).Refund(Fragment, payResult.OrderNo))
                                {
                                    throw new Exception("未能自动撤销该支付订单，请及时联系工作人员线下终止该订单！");
                                }
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine(e.Message);
                                WdWinUtils.Alert("未能自动撤销该支付订单，请及时联系工作人员线下终止该订单！支付单号：" + payResult.OrderNo);
                            }

                            if (his != null)
                            {
                                // Rethrowing the recording error sends it to the outer catch,
                                // which reports the deposit as failed; the reload at the end is
                                // skipped.
                                throw his;
                            }
                        }
                        break;
                    }

                    try
                    {
                        if (WdWinUtils.AskYesNo("是否打印预缴金收据？") == System.Windows.MessageBoxResult.Yes)
                        {
                            // An exception from this call, such as a null EnterTime, is reported as a
                            // print failure; the deposit stays paid and recorded.
                            await ZhuYuanPrintUtil.PrintYuJiaoJin(PatientInfo.Name, PatientInfo.YiLiaoIdNo, PatientInfo.EnterDeptName, PatientInfo.ZyCode, model.PayCost.ToString(), ZhuYuanNo, PatientInfo.ZyCode, PatientInfo.Address, model.PiaoJuFaPiaoNo, model.PayTypeName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), PatientInfo.BedNo, true, revenueId.ToString(), His.his.UserName, PatientInfo.IdNo, (DateTime)PatientInfo.EnterTime);
                        }
                    }
                    catch (Exception pex)
                    {
                        ShowErrorMsg("预交金已缴纳，收据打印失败！" + pex.Message, Common.Constant.IconType.Error);
                    }

                    // Reloading after the receipt step makes the new record appear even when
                    // printing failed.
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("预交金缴纳失败！" + ex.Message, Common.Constant.IconType.Error);
                return;
            }
        }

        /// <summary>
        /// Voids the chosen entry in the record API first and only then reverses its external
        /// payment order. A refund failure is only alerted, with the order number, because the
        /// record is already undone.
        /// </summary>
        private async void OnDeleteCommand(object obj)
        {
            if (!CheckOperate())
            {
                return;
            }
            if (Cost == null)
            {
                ShowErrorMsg("您未选择预交金条目", Common.Constant.IconType.Error);
                return;
            }
            // Only status 0 entries may be refunded; the same rule applies to printing.
            if (Cost.Status != 0)
            {
                ShowErrorMsg("已作废的预交金条目不能进行退费操作", Common.Constant.IconType.Error);
                return;
            }
            // An entry that carries a SettlementId has been settled and cannot be refunded.
            if (Cost.SettlementId != null)
            {
                ShowErrorMsg("已结算的预交金条目不能进行退费操作", Common.Constant.IconType.Error);
                return;
            }
            if (WdWinUtils.AskYesNo("是否确定对本条预交金（" + Cost.Deposit + "）进行退费操作？") == System.Windows.MessageBoxResult.Yes)
            {
                try
                {
                    await ZyAdvancePaymentRecApi.UndoPay(Cost.Id);
                    // Success is announced before the external refund runs, so a later refund
                    // failure appears as a second alert.
                    WdWinUtils.Alert("预交金退费成功！");

                    try
                    {
                        if (!await PayService.New(NumberUtil.ToInt(Cost.PayType, 0)).Refund(Fragment, Cost.PayOrderNo))
                        {
                            throw new Exception("未能自动撤销该支付订单，请及时联系工作人员线下终止该订单！");
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                        WdWinUtils.Alert("未能自动撤销该支付订单，请及时联系工作人员线下终止该订单！支付单号：" + Cost.PayOrderNo);
                    }
                    LoadData();
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("预交金退款失败！" + ex.Message, Common.Constant.IconType.Error);
                }
            }
        }

        private void OnPreviewPrintCommand(object obj)
        {
            Print(true);
        }

        private void OnRefreshCommand(object obj)
        {
            LoadData();
        }

        private void OnPrintCommand(object obj)
        {
            Print(false);
        }

        /// <summary>
        /// 开发模式删除命令
        /// </summary>
        public ICommand DebugDeleteCommand { get => (ICommand)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 开发模式开关
        /// </summary>
        public bool IsShowDebug { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// Prints a receipt for the chosen entry, optionally with a new receipt number, either as a
        /// preview or directly. All failures, including missing dictionary keys and a non-numeric
        /// invoice number, are caught at the bottom and reported as a print failure.
        /// </summary>
        private async void Print(bool isPreview)
        {
            try
            {
                if (Cost == null)
                {
                    ShowErrorMsg("您未选择预交金条目", Common.Constant.IconType.Error);
                    return;
                }
                if (Cost.Status != 0)
                {
                    ShowErrorMsg("已作废的预交金条目不能打印收据", Common.Constant.IconType.Error);
                    return;
                }
                // Hospital admins are stopped before the dialog opens, as in CheckOperate.
                if (His.IsHospitalAdmin)
                {
                    WdWinUtils.Alert("请填写发票使用申请，经批准后再打印！");
                    return;
                }

                FaPiaoPrintFgm fgm = new FaPiaoPrintFgm();
                fgm.Model.PiaoJuTitle = "预缴金收费收据";
                fgm.Model.FaPiaoType = 3;
                fgm.Model.OldPiaoJuNo = Cost.InvoiceNo;
                if (new FragmentDialog(fgm).ShowDialog() == true)
                {
                    if (fgm.Model.IsUseNewNo)
                    {
                        // A new number is only allowed when system parameter SYS_PA_100113 equals
                        // "0"; any other value, including the empty default, blocks it.
                        if (!"0".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100113, "", false)))
                        {
                            ShowErrorMsg("您的打印配置只针对长期发票进行发票失效操作，不能使用临时票据", Common.Constant.IconType.Error);
                            return;
                        }

                        // long.Parse throws on an empty or non-numeric invoice number, which ends
                        // in the catch below before anything is printed.
                        await GyInvoiceUseRecApi.NewInvoice(Cost.RegisterId, 3, Cost.InvoiceNo, fgm.Model.PiaoJuNo, long.Parse(fgm.Model.PiaoJuFaPiaoNo), false);
                    }

                    Action<object> action = null;
                    // PrintCallback is passed only for previews; a direct print passes null.
                    if (isPreview)
                    {
                        action = PrintCallback;
                    }
                    await ZhuYuanPrintUtil.PrintYuJiaoJin(PatientInfo.Name,
                        PatientInfo.YiLiaoIdNo,
                        PatientInfo.EnterDeptName,
                        PatientInfo.ZyCode,
                        Cost.Deposit.ToString(),
                        ZhuYuanNo,
                        PatientInfo.ZyCode,
                        PatientInfo.Address,
                        fgm.Model.PiaoJuNo,
                        Domain.PayTypeMap[Cost.PayType.ToString()].ToString(),
                        Cost.HandOverDate == null ? null : ((DateTime)Cost.HandOverDate).ToString("yyyy-MM-dd HH:mm:ss"),
                        PatientInfo.BedNo,
                        true,
                        Cost.Id.ToString(),
                        OperatorMap[Cost.OperatorId].ToString(),
                        PatientInfo.IdNo,
                        (DateTime)PatientInfo.EnterTime,
                        isPreview,
                        action);
                    // Reloads after printing, since a newly issued number changes the entry's
                    // invoice data.
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("预交金打印失败！" + ex.Message, Common.Constant.IconType.Error);
            }
        }

        /// <summary>
        /// Guards the deposit and refund commands; IsSettlement null counts as 0 and IsAudit null
        /// counts as false, so missing flags allow the operation.
        /// </summary>
        private bool CheckOperate()
        {
            if (His.IsHospitalAdmin)
            {
                WdWinUtils.Alert("请填写发票使用申请，经批准后再打印！");
                return false;
            }
            if (PatientInfo.IsSettlement.GetValueOrDefault() == 1)
            {
                ShowErrorMsg("该患者已结算，不能进行预交金操作！", Common.Constant.IconType.Error);
                return false;
            }
            if (PatientInfo.IsAudit.GetValueOrDefault())
            {
                ShowErrorMsg("该患者已审核，不能进行预交金操作！", Common.Constant.IconType.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes every deposit record for this patient through CleanAdvance, which reports
        /// success only with a return value of 1; any other value is shown as a failure and the
        /// list is not reloaded.
        /// </summary>
        private async void OnDebugDeleteCommand(object obj)
        {
            if (WdWinUtils.AskYesNo("是否确定清除该患者的全部预交金记录？") != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                if (await ZyAdvancePaymentRecApi.CleanAdvance(His.his.HospitalCode, ZhuYuanNo) == 1)
                {
                    ShowErrorMsg("清除成功！", Common.Constant.IconType.Info);
                    LoadData();
                }
                else
                {
                    ShowErrorMsg("清除失败！", Common.Constant.IconType.Error);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("清除预交金错误！" + ex.Message, Common.Constant.IconType.Error);
            }
        }

        /// <summary>
        /// Given to the print utility for previews; it ignores the printer argument and only asks
        /// the user to set a printer.
        /// </summary>
        private void PrintCallback(object printer)
        {
            ShowErrorMsg("请设置打印机！", Common.Constant.IconType.Info);
        }
    }
}
