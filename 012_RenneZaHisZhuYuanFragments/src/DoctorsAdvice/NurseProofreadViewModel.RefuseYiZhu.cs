/*
 * Handles the nurse's check and refuse-check actions on checked order rows. ProofreadYiZhu shows
 * the loading overlay and runs RefuseYiZhu with the Doubt type and an empty nurse id and name. It
 * then sets status -1 on each checked row's match in YzDatas and reloads the order data. Any
 * exception becomes an alert, and the overlay is hidden either way. NurseProofreadRows maps a
 * listed row back to YzDatas.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 护士医嘱核对页面
    /// </summary>
    public partial class NurseProofreadViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 核对
        /// </summary>
        public async void ProofreadYiZhu()
        {
            Loading?.Show(null);
            try
            {
                await RefuseYiZhu(YiZhuOptType.Doubt, "", "");
                foreach (PatientYiZhuRec item in ZhuYuanUtils.SelectedYzDatas(YiZhuInfoDatas))
                {
                    // The listed rows are copies, so the row is found in YzDatas by its order
                    // number; First throws if none has it, shown as an alert below.
                    NurseProofreadRows.YzDataRow(YzDatas, item).Status = -1;
                }

                LoadDoctAdviceData();
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 拒绝核对
        /// </summary>
        public async Task RefuseYiZhu(YiZhuOptType optType, string nurseId, string nurseName)
        {
            List<PatientYiZhuRec> list = YiZhuInfoDatas;
            List<PatientYiZhuRec> dataList = ZhuYuanUtils.SelectedYzDatas(list);
            // With nothing checked, the user gets an alert and the method returns before any date
            // check or operation is sent.
            if (dataList == null || dataList.Count == 0)
            {
                WdWinUtils.Alert("请勾选需要拒绝核对的项目","提示");
                return;
            }

            SendDateCheck(dataList);
            if (optType == YiZhuOptType.Doubt)
            {
                // For the Doubt type, confirming this dialog ends the method here, and only
                // declining it goes on to send the operation.
                if (WdWinUtils.AlertConfirm("是否确定开启拒绝核对按钮，自动向病人端推送信息", "提示"))
                {
                    return;
                }
            }

            // The operation log is built from the full list, not from dataList, and a non-empty
            // returned message is shown as an alert.
            string? msg = await ZhuYuanUtils.OperationYiZhu(ZhuYuanUtils.YzSelectedOptLog(list, true), optType, PatientInfo.RegisterId, nurseId, nurseName);
            if (!String.IsNullOrEmpty(msg))
            {
                WdWinUtils.Alert(msg,"提示");
            }

            return;
        }
    }

    internal static class NurseProofreadRows
    {
        /// <summary>
        /// 列表行（TransExp 副本）在 YzDatas 中对应的医嘱，按医嘱号查找
        /// </summary>
        internal static PatientYiZhuRec YzDataRow(List<PatientYiZhuRec> yzDatas, PatientYiZhuRec item)
        {
            return yzDatas.First(it => it.YzNo == item.YzNo);
        }
    }
}
