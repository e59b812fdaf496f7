/*
 * Code-behind for the package-item screen: it loads the package list, saves a new or edited
 * package, and deletes a package or one of its detail items, each through a WeiHu service request.
 * The methods share PackageItemDatas (the displayed list) and PackageItemRow (the selected
 * package), and keep the two in step after each server call. Each method is async void and catches
 * its own exceptions, sending the message text to Messager so that a failure never leaves the
 * method.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using RenneZa.Api.V2;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
namespace RenneZa.His.WeiHu.Fragments
{
    public partial class PortfolioItemsManageViewModel: RenneZa.Common.Fragments.ListViewModel<ExpandoObject>
    {

        private async void DeletePackageItemRow()
        {
            // The selection is copied to a local first, so the same object is sent to the server
            // and then removed from the list, even if the selection changes while the request is
            // awaited.
            var deletePackageItemRow = PackageItemRow;
            if (deletePackageItemRow == null)
            {
                Messager?.Warning("请选择对应的套餐项目！");
                return;
            }

            // A true result from AlertConfirm ends the method before any request is sent.
            if (WdWinUtils.AlertConfirm("确定删除【" + deletePackageItemRow.Name + "】套餐吗？", "删除"))
            {
                return;
            }

            try
            {
                await Renneza.Service.Client.ServiceRequestV2.Post("Renneza.Api.WeiHu/GyZhiLiao/DelHisZtXmDict").Add("rkey", deletePackageItemRow.Rkey).RequestAsync();
                Messager?.Success("[套餐项目]删除成功！");
                // The list is changed only after the service call succeeds, so a failed delete
                // leaves the row shown.
                PackageItemDatas.Remove(deletePackageItemRow);
                // When rows remain, the first one becomes the selection; on an empty list no new
                // selection is made.
                if (PackageItemDatas.Count > 0)
                {
                    PackageItemRow = PackageItemDatas[0];
                }
            }
            catch (Exception arg)
            {
                Messager?.Send(arg.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }

        private async void LoadPackageItemData()
        {
            try
            {
                Loading?.Show();
                // ItemSourse keeps the full server result, and PackageItemDatas gets a fresh
                // collection built from it, so later removals from the displayed list do not alter
                // ItemSourse.
                ItemSourse = await Renneza.Service.Client.ServiceRequestV2.Get("Renneza.Api.WeiHu/GyZhiLiao/GetHisZtXmDictList").RequestList<GyDictZtInfo>("data");
                PackageItemDatas = new ObservableCollection<GyDictZtInfo>(ItemSourse);
                // An empty result gives a null selection, which DeletePackageItemRow then reports
                // as nothing selected.
                PackageItemRow = ((PackageItemDatas.Count > 0) ? PackageItemDatas[0] : null);
            }
            catch (Exception arg)
            {
                Messager?.Warning(arg.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private async void DeleteItemDetailDataRow()
        {
            try
            {
                if (ItemDetailRow == null)
                {
                    Messager?.Send("请选套餐项目！", RenneZa.Common.Constant.IconType.Info);
                    return;
                }

                if (WdWinUtils.AlertConfirm("确定要删除该项目吗？", "删除"))
                {
                    return;
                }

                string itemRkey = ItemDetailRow.Rkey.ToString();
                // The delete request needs both keys: the parent package's Rkey and the detail
                // item's Rkey as text.
                long rkey = PackageItemRow.Rkey;
                await Renneza.Service.Client.ServiceRequestV2.Post("Renneza.Api.WeiHu/GyZhiLiao/DelHisZtmxXmDict").Add("rkey", rkey).Add("ztxmrkey", itemRkey)
                    .RequestAsync();
                ItemDetailDatas.Remove(ItemDetailRow);
                Messager?.Send("项目删除成功！", RenneZa.Common.Constant.IconType.Success);
            }
            catch (Exception arg)
            {
                Messager?.Warning(arg.Message);
            }
        }

        //保存项目设置
        private async void InitAddOrUpdatePackageItem()
        {
            try
            {
                // The form values are written onto PackageShowRow itself before it is posted.
                GyDictZtInfo ztDataRow = PackageShowRow;
                ztDataRow.Name = XiangMuName;
                ztDataRow.CheckBuWei = CheckItemValue;
                ztDataRow.FinanceCode = CaiWuFenLie;
                // The server returns the saved record's key in "data"; only the add branch uses
                // it.
                long rkey = await Renneza.Service.Client.ServiceRequestV2.Post("Renneza.Api.WeiHu/GyZhiLiao/SaveHisZtXmDictNew").AddDataValues(ztDataRow, false, false)
                    .RequestOne<long>("data");
                Messager?.Send("保存成功！", RenneZa.Common.Constant.IconType.Success);
                ObservableCollection<GyDictZtInfo> packageItemDatas = PackageItemDatas;
                // In edit mode, fields are copied onto the selected row, so the visible list item
                // updates without reloading.
                if (IsEdit)
                {
                    //编辑方式修改项目
                    GyDictZtInfo packageItemRow = PackageItemRow;
                    packageItemRow.Name = ztDataRow.Name;
                    packageItemRow.PyCode = ztDataRow.PyCode;
                    packageItemRow.WbCode = ztDataRow.WbCode;
                    packageItemRow.ReceiveDept = ztDataRow.ReceiveDept;
                    packageItemRow.FeeClassify = ztDataRow.FeeClassify;
                    packageItemRow.FinanceCode = ztDataRow.FinanceCode;
                    packageItemRow.InspectType = ztDataRow.InspectType;
                    packageItemRow.OrdId = ztDataRow.OrdId;
                    packageItemRow.Name = ztDataRow.Name;
                    packageItemRow.Name = ztDataRow.Name;
                }
                else
                {
                    //新建的方式增加项目
                    ztDataRow.Rkey = rkey;
                    packageItemDatas.Add(ztDataRow);
                }

                // Both flags are cleared only after a successful save; on an exception they keep
                // their values.
                IsAddOrUpdate = false;
                IsEdit = false;
                ztDataRow = null;
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, RenneZa.Common.Constant.IconType.Info);
            }
        }
    }
}
