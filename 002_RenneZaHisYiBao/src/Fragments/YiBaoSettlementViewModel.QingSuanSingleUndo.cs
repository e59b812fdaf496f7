/*
 * Undoes the clearing of the record selected in the view. The record's fields are copied into a
 * YBQingSuanResult and passed to the insurance interface chosen by YBType; then the HIS side is
 * told of the undo and the list is refreshed. A loading indicator covers the whole flow, and any
 * error ends up in an alert.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Service;
using RenneZa.Common;
using RenneZa.His.YiBao.Model;
using RenneZa.Controls;
using System.Windows;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoSettlementViewModel : ModalViewModel
    {
        public async void QingSuanSingleUndo()
        {
            // This check runs before the try, so no loading indicator is shown and nothing is
            // called without a selection.
            if (SelQingSanRecItem == null) { ShowErrorMsg("请先选择【已清算】的记录!", RenneZa.Common.Constant.IconType.Warning); return; }
            try
            {
                Loading?.Show("正在撤销清算...");
                await Task.Delay(500);
                // his清算入参参数
                YBQingSuanResult qingsuanresult = new YBQingSuanResult();
                qingsuanresult.ClrYbSerialNumber = SelQingSanRecItem.ClrYbSerialNumber;        //医保结算序号
                qingsuanresult.YBHospitalCode = SelQingSanRecItem.ClrYbHospitalCode;           //医院编号
                qingsuanresult.ClrApplyUserName = SelQingSanRecItem.ClrApplyUserName;          //申请人
                qingsuanresult.ClrApplyDate = SelQingSanRecItem.ClrApplyDate;                  //清算申请时间
                qingsuanresult.InsureType = SelQingSanRecItem.ClrInsureType;                   //医保险种
                qingsuanresult.AreaClassify = SelQingSanRecItem.AreaClassify.ToString();       //地区分类
                qingsuanresult.ClrNumber = SelQingSanRecItem.ClrNumber;                        //医保清算表主键
                //选中需要撤销的记录，调用撤销
                try
                {
                    // int.Parse throws on a non-numeric YBType; the outer catch shows that as an
                    // alert.
                    var retVal = YBService.New(int.Parse(YBType), true);
                    retVal.Interface.YBQingSuanUndo(qingsuanresult);
                }
                catch (Exception ex)
                {
                    // Only a maintenance organization may override an interface failure, by
                    // confirming the dialog. Everyone else rethrows, which skips the HIS-side
                    // undo.
                    if (!RenneZa.His.Common.His.IsWeiHuOrg) throw ex;
                    if (WdWinUtils.WinConfirm($"{ex.Message},是否继续撤销？", "提示") == false)
                    {
                        throw ex;
                    }
                }
                // This runs only after the interface undo succeeded or its failure was overridden.
                // It is keyed by the record's SerialNumber.
                await YiBao.Api.HisYiBaoApi.QingSuanUndo(YBType, SelQingSanRecItem.SerialNumber.ToString());

                ShowErrorMsg("医保清算撤销成功！", RenneZa.Common.Constant.IconType.Success);
                SearchCommand.Execute(null);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
            finally
            {
                // Runs on both success and failure, so the indicator is always closed.
                Loading?.Hide();
            }
        }
    }
}
