/*
 * Undoes a chosen settlement record: copies the row selected on the active tab into a
 * YBQingSuanResult, sends it to the insurance interface picked by YBType, and on tab 1 also
 * reverts the record through HisYiBaoApi. A loading overlay covers the whole run, any exception
 * ends in an alert, and a completed run re-executes SearchCommand to reload the lists.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Api;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using HIS = RenneZa.His.Common.His;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoQingSuanFgmVM : ModalViewModel
    {
        /// <summary>
        /// Being async void, nothing awaits this method, so the outer try is what keeps exceptions
        /// from escaping to the caller.
        /// </summary>
        private async void OnSettleUndo()
        {
            try
            {
                Loading?.Show("请稍后，正在处理...");
                await Task.Delay(500);
                var result = new YBQingSuanResult();
                // 医保清算/月结 结果栏
                //日结 清算使用
                if (MainTabIndex == 1)
                {
                    // Returning here still hides the loading overlay, because the finally block
                    // runs on every exit.
                    if (SelQingSanRecItem == null)
                    {
                        ShowErrorMsg("请选择待处理清算记录!");
                        return;
                    }
                    result.ClrYbSerialNumber = SelQingSanRecItem.ClrYbSerialNumber;
                    result.YBHospitalCode = SelQingSanRecItem.ClrYbHospitalCode;
                    result.ClrApplyUserName = SelQingSanRecItem.ClrApplyUserName;
                    result.ClrApplyDate = SelQingSanRecItem.ClrApplyDate;
                    result.InsureType = SelQingSanRecItem.ClrInsureType;
                    result.AreaClassify = SelQingSanRecItem.AreaClassify.ToString();
                    result.QingSuanType = SelQingSanRecItem.ClrType;
                    result.ClrNumber = SelQingSanRecItem.ClrNumber; 
                }
                //月结 撤销
                else if (MainTabIndex == 2)
                {
                    if (SelYBQingSanRecItem == null)
                    {
                        ShowErrorMsg("请选择待处理清算记录!");
                        return;
                    }
                    result.ClrYbSerialNumber = SelYBQingSanRecItem.ClrYbSerialNumber;
                    result.YBHospitalCode = SelYBQingSanRecItem.YBHospitalCode;
                    // The monthly row supplies no applicant here, so the current HIS user is used,
                    // and the apply date is derived from ClrNumber through DateTimeUtil.
                    result.ClrApplyUserName = HIS.his.UserName;
                    result.ClrApplyDate = DateTimeUtil.GetDateTime(SelYBQingSanRecItem.ClrNumber);
                    result.InsureType = SelYBQingSanRecItem.InsureType;
                    result.QingSuanType = SelYBQingSanRecItem.QingSuanType;
                    result.ClrNumber = SelYBQingSanRecItem.ClrNumber;
                    result.AreaClassify = YBClassifyType;
                }
                try
                {
                    // int.Parse throws on a non-numeric YBType, and that lands in the catch below
                    // like any interface failure.
                    YBService.New(int.Parse(YBType), true).Interface.YBQingSuanUndo(result);
                }
                catch (Exception ex)
                {
                    // Only a WeiHu organisation whose user confirms the prompt continues past an
                    // interface failure; otherwise the exception goes on to the outer alert.
                    if (!HIS.IsWeiHuOrg || !WdWinUtils.WinConfirm(ex.Message + "，是否继续结算?", "清算撤销提示"))
                    {
                        throw ex;
                    }
                }
                if (MainTabIndex == 1)
                {
                    // Only tab 1 reverts the record through HisYiBaoApi, keyed by the row's
                    // SerialNumber.
                    await HisYiBaoApi.QingSuanUndo(YBType, SelQingSanRecItem.SerialNumber.ToString());
                }
                //提示清算操作成功
                ShowErrorMsg("清算撤销操作已完成!", IconType.Success);
                SearchCommand.Execute(null);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "清算撤销提示");
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
