using System;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Util;
using RenneZa.His.ZhuYuan.Fragments.Cost;

namespace RenneZa.His.ZhuYuan.Fragments
{
    // The cost page's registration undo, which the ward admission page calls too. The cost page
    // (ZhuYuanCostMgrFragmentVM, ZhuYuanCostMgrFragmentVM.13.cs) is still pending; this piece holds the
    // same method as .13 until that file comes in, and then goes.
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Guards run in this order, and each one alerts and returns before the server is called.
        /// Errors are shown here and not rethrown, so callers cannot tell whether the undo
        /// succeeded.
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
            // Any non-zero amount blocks, negative balances included, while Deposit only blocks
            // when positive.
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
            // Without confirmation, the reason sent to the server stays an empty string.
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
                // Only IsWeiHuOrg passes the RegisterId as yuanQuCode; otherwise it is sent as an
                // empty string.
                if (RenneZa.His.Common.His.IsWeiHuOrg)
                {
                    yuanQuCode = costInfo.RegisterId;
                }
                await ZyRegisterInfoApi.UndoRegister(RenneZa.His.Common.His.his.HospitalCode, costInfo.RegisterId, yuanQuCode, HisUtils.GetUseOpInfo(), desc);
                WdWinUtils.Alert("退号成功！", "提醒");
            }
            catch (Exception e)
            {
                WdWinUtils.Alert("退号失败！" + e.Message, "提醒");
            }
        }
    }
}
