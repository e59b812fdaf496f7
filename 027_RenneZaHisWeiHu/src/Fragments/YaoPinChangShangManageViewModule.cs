/*
 * Backs the supplier list: LoadData fetches suppliers matching SearchKeywords into
 * BaseSupplierInfoDatas, the selected SupplierInfoItem drives CanEdit, and the commands refresh,
 * delete, add or update entries. Add and update push an AddOrModifyYaoPinChangShangFragment onto
 * the stack of Fragment, so Fragment must be set before they run. The form's SubmitedAction
 * callback then applies the saved supplier to the local collection without a reload. Delete
 * removes the entry locally only after the server call succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.WeiHu.Dialogs;

namespace RenneZa.His.WeiHu.Fragments
{
    public class YaoPinChangShangManageViewModule : WaitableViewModel
    {
        public Fragment Fragment { get; set; }
        public string SearchKeywords { get => GetString(); set => SetValue(value); }

        public ObservableCollection<BaseSupplierInfo> BaseSupplierInfoDatas { get => (ObservableCollection<BaseSupplierInfo>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// Any selection makes CanEdit true and clearing it (null) makes it false, so edit controls
        /// follow the selection.
        /// </summary>
        public BaseSupplierInfo SupplierInfoItem { get => (BaseSupplierInfo)GetValue(); set {
                SetValue(value);
                CanEdit = value != null;
            } }
        public bool CanEdit { get => GetBool(false); set => SetValue(value); }
        /// <summary>
        /// This is a fire-and-forget entry point; LoadData catches its own exceptions, so none
        /// escape this async void method.
        /// </summary>
        public async void InitData()
        {
            await LoadData();
        }
        async Task LoadData()
        {
            try
            {
                Loading?.Show();
                // The keyword is trimmed so surrounding spaces do not change the search; an empty box
                // (as on the first load) searches with "".
                var datas = await ServiceRequestV2.Get(ServiceChannels.YaoPinChangShang_GetSuppliersByKeywords).Arg(Key.Keywords, (SearchKeywords ?? "").Trim()).RequestList<BaseSupplierInfo>(Key.SupplierInfos);
                // A new collection replaces the old one instead of being cleared and refilled.
                BaseSupplierInfoDatas = new ObservableCollection<BaseSupplierInfo>(datas);
                Messager?.Success("加载完成。");
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message, IconType.Error);
            }
            finally
            {
                // Runs on both success and failure, so the loading indicator never stays shown.
                Loading?.Hide();
            }
        }

        public ICommand CommandRefresh
        {
            get
            {
                // Each get builds a new command; the task is discarded because LoadData reports
                // its errors itself.
                return new ActionCommand(t=> {
                    _ = LoadData();
                });
            }
        }

        public ICommand CommandDel
        {
            get
            {
                return new ActionCommand(async t=> {
                    // The selection is captured once, so the confirmation, the request and the
                    // local removal all act on the same item even if the selection changes during
                    // the await.
                    var item = SupplierInfoItem;
                    if(item!=null && WdWinUtils.WinConfirm("是否确认删除供应商，这会导致使用此供应商的药品数据被清空。"))
                    {
                        try
                        {
                            var resp = await ServiceRequestV2.Post(ServiceChannels.YaoPinChangShang_DelSupplier).Add(Key.Id, item.Id).RequestAsync();
                            Messager.Success("删除成功。");
                            BaseSupplierInfoDatas.Remove(item);
                        }
                        catch (Exception ex)
                        {
                            // Failures go to Message and MessageLevel, and the list is left
                            // unchanged.
                            Message = $"删除失败：{ex.Message}";
                            MessageLevel = IconType.Error;
                        }
                    }
                });
            }
        }

        public ICommand CommandAdd
        {
            get
            {
                return new ActionCommand(t =>
                {
                    // With null as the argument the form is used for adding, and the saved
                    // supplier is appended to the end of the list.
                    AddOrModifyYaoPinChangShangFragment fragment = new AddOrModifyYaoPinChangShangFragment(null);
                    fragment.Model.Title = "添加药剂供应商";
                    fragment.SubmitedAction =(supplierInfo)=> {
                        Messager?.Success("添加成功.");
                        BaseSupplierInfoDatas.Add(supplierInfo);
                    };
                    Fragment.FragmentStackPush(new FragmentHolder(fragment), -1);
                });
            }
        }

        public ICommand CommandUpdate
        {
            get
            {
                return new ActionCommand(t=> {
                    var baseSupplierInfo = SupplierInfoItem;
                    // The form gets the result of TransExp.Trans on the selection, not the
                    // selected instance itself.
                    AddOrModifyYaoPinChangShangFragment fragment = new AddOrModifyYaoPinChangShangFragment(Renneza.Service.Client.Data.TransExp<BaseSupplierInfo, BaseSupplierInfo>.Trans(baseSupplierInfo));
                    fragment.Model.Title = "修改药剂供应商";
                    fragment.SubmitedAction = (supplierInfo) =>
                    {
                        var items = BaseSupplierInfoDatas;
                        // The lookup uses the instance captured when the command ran, so the saved
                        // supplier takes its place at the same position in the list.
                        var index = items.IndexOf(baseSupplierInfo);
                        items[index] = supplierInfo;
                    };
                    Fragment.FragmentStackPush(new FragmentHolder(fragment), -1);
                });
            }
        }

    }
}
