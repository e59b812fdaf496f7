/*
 * Sends a YBQingSuan request built from the view's totals to the insurance interface picked by
 * YBType. It then saves a YbQingSuanRecord through HisYiBaoApi.QingSuanSave. If that save throws,
 * it calls YBQingSuanUndo with the remote result, so the remote step does not stay applied without
 * a local record. The method depends on state shared across the partial class: ClrNumber, Begin,
 * End, the totals, JieSuanList, YBType and YBPanelVM.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.Common;
using RenneZa.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Api;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.Common.Constant;
using RenneZa.His.Models.Db;
using System.Threading.Tasks;

namespace RenneZa.His.YiBao.Fragments
{
    using His = RenneZa.His.Common.His;

    public partial class YiBaoSettlementViewModel : RenneZa.Common.Fragments.ModalViewModel
    {
        /// <summary>
        /// The method is async void, so callers cannot await it or catch its errors. Failures after
        /// the try starts are shown as alerts instead.
        /// </summary>
        public async void BtSave()
        {
            // Clears YBResultList before the request is built.
            YBResultList = null;
            var submitParam = new YBQingSuanParam();
            submitParam.ClrNumber = ClrNumber;
            submitParam.InsureType = InsureType;
            submitParam.QingSuanType = QingSuanType;
            submitParam.ClrApplyUserName = His.his.UserName;
            // The apply date reuses End, the same value as EndDate.
            submitParam.ClrApplyDate = End;
            submitParam.BegnDate = Begin;
            submitParam.EndDate = End;
            submitParam.AreaClassify = YBClassifyType;
            // A null list and an empty list are handled the same way. If the user declines the
            // prompt, the method returns before Loading is shown, so nothing needs hiding.
            if (JieSuanList == null || JieSuanList.Count == 0)
            {
                if (!WdWinUtils.WinConfirm("未查询到结算数据，是否继续清算？", "错误提醒"))
                {
                    return;
                }
                // With no settlement rows, the request and record carry zero totals and TotalNum
                // 0.
                submitParam.YBHospitalCode = His.his.YBCenterCode;
                submitParam.TotalCost = 0m;
                submitParam.FundPaymentCost = 0m;
                submitParam.LargePaymentCost = 0m;
                submitParam.CivilServantsCost = 0m;
                submitParam.AccountPaymentCost = 0m;
                submitParam.TotalNum = 0;
            }
            else
            {
                submitParam.YBHospitalCode = His.his.YBCenterCode;
                // Totals come from the view's summary properties, and TotalNum is the row count.
                // For example, three rows in JieSuanList give TotalNum 3.
                submitParam.TotalCost = Zje;
                submitParam.FundPaymentCost = FundPaymentTotal;
                submitParam.LargePaymentCost = BigPay;
                submitParam.CivilServantsCost = CivilServantPaymentTotal;
                submitParam.AccountPaymentCost = AccountPaymentTotal;
                submitParam.TotalNum = JieSuanList.Count;
            }

            try
            {
                Loading?.Show("结算保存中");
                //加载效果延迟500毫秒执行,避免加载框与保存成功之间间隔极短。
                await Task.Delay(500);

                // A non-numeric YBType throws FormatException here, before any remote call. The
                // outer catch then alerts its message.
                int ybtype = int.Parse(YBType);
                // If YBPanelVM is null, a null context is passed to YBService.New.
                YBContext context = YBPanelVM?.NewContext();
                var submitResult = YBService.New(ybtype, context, true).Interface.YBQingSuan(submitParam);
                // These fields are overwritten with the view's values. This keeps the result
                // consistent with the request if it is later passed to the undo call.
                submitResult.AreaClassify = YBClassifyType;
                submitResult.QingSuanType = QingSuanType;
                submitResult.ClrNumber = ClrNumber;

                Loading?.Show("结算信息保存中");

                var record = new YbQingSuanRecord();
                record.HospitalCode = His.his.HospitalCode;
                record.ClrNumber = submitParam.ClrNumber;
                record.ClrInsureType = submitParam.InsureType;
                record.ClrType = submitParam.QingSuanType;
                // A blank insurance centre code falls back to the hospital code. For example, " "
                // gives record.ClrYbHospitalCode = His.his.HospitalCode.
                record.ClrYbHospitalCode = string.IsNullOrWhiteSpace(submitParam.YBHospitalCode) ? His.his.HospitalCode : submitParam.YBHospitalCode;
                record.TotalCost = submitParam.TotalCost;
                record.FundPaymentCost = submitParam.FundPaymentCost;
                record.LargePaymentCost = submitParam.LargePaymentCost;
                record.CivilServantsCost = submitParam.CivilServantsCost;
                record.AccountPaymentCost = submitParam.AccountPaymentCost;
                record.ClrApplyUserId = His.his.UserId.ToString();
                record.ClrApplyUserName = His.his.UserName;
                record.ClrApplyDate = submitParam.ClrApplyDate;
                record.ClrYbSerialNumber = submitResult.ClrYbSerialNumber;
                record.AreaClassify = NumberUtil.ToInt(submitResult.AreaClassify);
                // Status is set to Success before saving. By this point the remote YBQingSuan call
                // has already returned.
                record.Status = (int)QingSuanRecordStatus.Success;
                record.YlType = YBType;
                record.IsHisHaveData = false;
                var param = new Dictionary<string, object>() {
                    {"@HospitalCode",His.his.HospitalCode }
                };

                List<YbQingSuanYbData> ybDataList = new List<YbQingSuanYbData>();
                // Per-settlement rows are built only when YBType parses to YBClassifyKey.HZDBLGZ2.
                // For every other type, an empty list is saved.
                if (JieSuanList != null && JieSuanList.Count > 0 && int.Parse(YBType) == (int)YBClassifyKey.HZDBLGZ2)
                {
                    foreach (var item in JieSuanList)
                    {
                        var row = new YbQingSuanYbData();
                        row.Mzorzy = NumberUtil.ToInt(item.mzorzy);
                        row.PersonCode = item.grbh.ToString();
                        row.SettleCode = item.jsh.ToString();
                        row.RegisterCode = item.zcbh.ToString();
                        row.Name = item.xm.ToString();
                        row.InsuType = item.xzlx.ToString();
                        row.TotalFee = NumberUtil.ToDecimal(item.zfy);
                        row.FundPaymentCost = NumberUtil.ToDecimal(item.jjzf);
                        row.LargePaymentCost = NumberUtil.ToDecimal(item.dezf);
                        row.CivilServantsCost = NumberUtil.ToDecimal(item.gwyf);
                        row.MedicalSupportCost = NumberUtil.ToDecimal(item.ylzj);
                        row.WeiJiCost = NumberUtil.ToDecimal(item.bzjdzf);
                        row.YouFuCost = NumberUtil.ToDecimal(item.byfyzf);
                        row.OtherFundsCost = NumberUtil.ToDecimal(item.qtjjzf);
                        row.AccountPaymentCost = NumberUtil.ToDecimal(item.zfzf);
                        // Each row copies one JieSuanList item, with amounts converted through
                        // NumberUtil.ToDecimal and the time through DateTimeUtil.GetDateTime.
                        row.SettleDate = DateTimeUtil.GetDateTime(item.jysj);
                        row.PayType = item.zfzflb.ToString();
                        row.InsuredCenterCode = item.cbdd.ToString();
                        row.SettleCenterCode = item.jsdd.ToString();
                        ybDataList.Add(row);
                    }
                }
                try
                {
                    // The fourth argument is always an empty list in this call.
                    await HisYiBaoApi.QingSuanSave(param, record, ybDataList, new List<Dictionary<string, object>>());
                    // The success message appears only after the save completes.
                    ShowErrorMsg("结算成功!", IconType.Success);
                }
                catch (Exception exMy)
                {
                    // The request's fields are copied onto the result so the undo call receives
                    // the full set of values that were submitted.
                    submitResult.YBHospitalCode = submitParam.YBHospitalCode;
                    submitResult.ClrApplyUserName = submitParam.ClrApplyUserName;
                    submitResult.ClrApplyDate = submitParam.ClrApplyDate;
                    submitResult.InsureType = submitParam.InsureType;
                    submitResult.QingSuanType = submitParam.QingSuanType;
                    // This undo uses the YBService.New overload without a context. If the undo
                    // throws, the outer catch alerts that error, and the save error's alert is
                    // skipped.
                    YBService.New(int.Parse(YBType), true).Interface.YBQingSuanUndo(submitResult);
                    WdWinUtils.Alert(exMy.Message, "错误提醒");
                }
            }
            catch (Exception ex)
            {
                // Catches parse, submit and undo failures, and any error from the save path before
                // its inner try.
                WdWinUtils.Alert(ex.Message, "错误提醒");
            }
            finally
            {
                // Runs on success and on failure alike, once the try has been entered.
                Loading?.Hide();
            }
        }
    }
}
