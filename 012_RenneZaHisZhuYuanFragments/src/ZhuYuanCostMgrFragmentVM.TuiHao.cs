/*
 * Runs the cost-management actions for the selected inpatient record: undoing its registration,
 * refunding its payment order and issuing an electronic invoice. Each action checks its
 * preconditions first and reports a failed check in a message instead of throwing. The instance
 * TuiHao hands the current Cost to the static TuiHao, which can also be called without an
 * instance. Refund and Kapiao work on their own and share only the view model's messaging, Loading
 * and LoadData.
 */
using Prism.Commands;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Common.Enums;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;
using RenneZa.His.YiJi.Fragments;
using RenneZa.His.ZhuYuan.Fragments.Cost;
using RenneZa.ThirdParty.Interface.Pay;
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.ThirdParty.Interface.ElectronicInvoice;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
    {
        /// <summary>
        /// The list is reloaded with an empty filter after the awaited undo finishes, whether the
        /// undo happened, was refused by a check, was cancelled or failed.
        /// </summary>
        private async void TuiHao()
        {
            await TuiHao(Cost, true);
            LoadData("");
        }

        /// <summary>
        /// The pay service is picked from PayType converted to an int, with 0 as the fallback.
        /// </summary>
        private async void Refund()
        {
            bool bb;
            if (string.IsNullOrEmpty(Cost.PayOrderNo))
            {
                ShowErrorMsg("找不到支付订单", IconType.Error);
                return;
            }

            try
            {
                bb = await PayService.New(NumberUtil.ToInt(Cost.PayType, 0)).Refund(Fragment, Cost.PayOrderNo);
                // A false result is turned into an exception so that a false result and a thrown
                // error both show the same error message; a successful refund shows nothing.
                if (!bb)
                {
                    throw new Exception("退款失败！");
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("退款失败！" + e.Message, IconType.Error);
            }
        }

        /// <summary>
        /// Three guards run in order: the invoice setting must equal ELECTRONIC_INVOICE_YES,
        /// IsSettlement must be 1 and Eino must be empty.
        /// </summary>
        private async void Kapiao(PatientCostModel cost)
        {
            if (!string.Equals(HisUtils.GetElectronicInvoiceParam(), ConfigKey.ELECTRONIC_INVOICE_YES))
            {
                ShowErrorMsg("未配置电子发票", IconType.Error);
                return;
            }

            if (cost.IsSettlement != 1)
            {
                WdWinUtils.Alert("此病人目前已结算，不可开发票", "提醒");
                return;
            }

            if (!string.IsNullOrEmpty(cost.Eino))
            {
                WdWinUtils.Alert("燕儿开电子发票：" + cost.Eino, "提醒");
                return;
            }

            InvoiceInfo invoiceInfo;
            try
            {
                // Loading is optional, hence the null-conditional call; the finally block hides it
                // on both success and failure.
                Loading?.Show("电子发票开票中，请稍候");
                var settlementId = await PatientCostApi.GetSettlementId(RenneZa.His.Common.His.his.HospitalCode, cost.RegisterId);
                invoiceInfo = new InvoiceInfo();
                invoiceInfo.JieSuanID = settlementId.ToString();
                invoiceInfo.InvoiceNo = cost.InvoiceNo;
                InvoiceService.New().ZyJieSuanKaiPiao(invoiceInfo);
                WdWinUtils.Alert("电子发票开票成功", "提醒");
                // The reload runs only when no exception was raised.
                LoadData("");
            }
            catch (Exception e)
            {
                WdWinUtils.Alert("电子发票开票失败，请重试。错误信息：" + e.Message, "提醒");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Each guard shows an alert and returns before any API call.
        /// </summary>
        public static async Task TuiHao(PatientCostModel costInfo, bool alert)
        {
            if (costInfo == null)
            {
                WdWinUtils.Alert("请先查询病人信息", "提醒");
                return;
            }
            if (RenneZa.His.Common.His.IsHospitalAdmin)
            {
                WdWinUtils.Alert("管理员不可退号", "提醒");
                return;
            }
            // A null MedicalTypeCode is checked as 0.
            if (YBCommUtil.IsYbPatient(costInfo.MedicalTypeCode ?? 0))
            {
                WdWinUtils.Alert("医保病人在医保结算界面进行医保挂号退号操作!", "提醒");
                return;
            }
            if (costInfo.IsSettlement == 1)
            {
                WdWinUtils.Alert("病人已结算，不能进行挂号退号", "提醒");
                return;
            }

            // A null IsAudit counts as not audited.
            if (costInfo.IsAudit ?? false)
            {
                WdWinUtils.Alert("病人病历费用已审核，不能进行挂号退号", "提醒");
                return;
            }
            // Any nonzero Money blocks the undo, including a negative amount, while Deposit blocks
            // it only when positive.
            if (costInfo.Money != 0)
            {
                WdWinUtils.Alert("病人病历费用中存在费用，不能进行挂号退号", "提醒");
                return;
            }
            if (costInfo.Deposit > 0)
            {
                WdWinUtils.Alert("病人病历费用中存在预收金费用，不能进行挂号退号", "提醒");
                return;
            }

            var desc = "";
            // When alert is false there is no prompt, and the empty desc is passed on as it is.
            if (alert)
            {
                if (!TuiHaoAlertFgm.AskTuiHao("是否确认对 姓名：" + costInfo.Name + "  住院号：" + costInfo.ZyCode + "  " +
                    "挂号流水号只有：" + costInfo.RegisterId,
                    out desc))
                {
                    return;
                }
            }

            try
            {
                var yuanQuCode = "";
                // yuanQuCode stays empty unless IsWeiHuOrg is set, in which case the register id
                // is reused as its value.
                if (RenneZa.His.Common.His.IsWeiHuOrg)
                {
                    yuanQuCode = costInfo.RegisterId;
                }
                await ZyRegisterInfoApi.UndoRegister(RenneZa.His.Common.His.his.HospitalCode, costInfo.RegisterId, yuanQuCode, HisUtils.GetUseOpInfo(), desc);
                WdWinUtils.Alert("退号成功！", "提醒");
            }
            catch (Exception e)
            {
                // API errors end in an alert here and are not rethrown, so callers cannot tell
                // success from failure.
                WdWinUtils.Alert("退号失败！" + e.Message, "提醒");
            }
        }
    }
}
