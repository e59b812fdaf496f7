/*
 * Manages invoice application records per invoice business type. InitData builds lookup maps from
 * the local cache and selects the first business type. Setting BillTypeItem always reloads that
 * type's records from the service. The add, edit and view commands push dialogs onto the Fragment
 * stack, and the add and edit callbacks patch BillDetailsDatas in place. Delete removes the record
 * locally once the server call succeeds, so Fragment must be assigned before any dialog command
 * runs.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.WeiHu.Dialogs;
using static RenneZa.His.Common.WdWinUtils;

namespace RenneZa.His.WeiHu.Fragments
{
    // 发票标签的VM
    public class PiaoJuManageViewModel : ListViewModel<ExpandoObject>
    {
        public Fragment Fragment { get; set; }
        // key 业务类型编码  value 业务类型名称
        public ObservableCollection<object> BillTypeDatas { get => (ObservableCollection<object>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// The value is stored before LoadDetailList runs because that method reads BillTypeItem;
        /// every assignment, including the one in InitData, sends a request.
        /// </summary>
        public dynamic BillTypeItem { get => GetValue(); set { SetValue(value, nameof(BillTypeItem)); LoadDetailList(); } }
        public ObservableCollection<GyInvoiceApplyRec> BillDetailsDatas { get => (ObservableCollection<GyInvoiceApplyRec>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// CanEdit tracks the selection, so clearing the selection turns it off.
        /// </summary>
        public GyInvoiceApplyRec BillDetailItem { get => (GyInvoiceApplyRec)GetValue(); set { SetValue(value); CanEdit = value != null; } }
        public bool CanEdit { get => GetBool(false); set => SetValue(value); }
        // 根据人员编码 获取人员名字
        public Dictionary<object, object> OperateMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        // 根据业务类型编码 获取业务类型名称 key 业务类型编码  value 业务类型名称
        public Dictionary<object, object> BillTypeMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        // 根据使用类型编码 获取类型名称 key 业务类型编码  value 业务类型名称
        public Dictionary<object, object> UseTypeMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }


        // 初始化加载数据
        public async void InitData()
        {
            // Keys are the strings "0" and "1", not numbers, so lookups must use string keys.
            UseTypeMap = new Dictionary<object, object>
            {
                {"0", "开出" }, {"1", "作废"}
            };

            // Table and group data are read only after the cache reports loaded, otherwise the
            // lookups below could be empty.
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);
            var csRyD = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Hospital_User);
            // User ids are converted to strings, so OperateMap must be queried with string keys.
            OperateMap = csRyD.ToDictionary(k => k.id.ToString(), v => v.name);
            var list = HisLocalCacheUtil.LoadGroupData("fpywlx");
            BillTypeDatas = new ObservableCollection<object>(list);
            // This assignment triggers the first detail load before BillTypeMap exists below; an
            // empty "fpywlx" group makes list[0] throw.
            BillTypeItem = list[0];
            BillTypeMap = list.ToDictionary(k => k.id, v => v.name);
        }

        // 加载明细
        private async void LoadDetailList()
        {
            try
            {

                // Loading is shown before the null check, and the finally block hides it even on
                // that early return.
                Loading?.Show();
                if (BillTypeItem == null)
                {
                    return;
                }

                // The selected type's id goes out as the "invoceType" argument; being async void,
                // all errors must be caught here.
                var result = await ServiceRequestV2.Get("fp/view/spec/")
                    .Arg("invoceType", BillTypeItem.id)
                    .RequestList<GyInvoiceApplyRec>();

                BillDetailsDatas = new ObservableCollection<GyInvoiceApplyRec>(result);
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, "加载明细失败！" + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        public ICommand CommandDelete => new ActionCommand(async obj =>
        {
            try
            {
                var detail = BillDetailItem;
                if (detail == null)
                {
                    return;
                }
                // Deletion needs the remaining count to be at least the total: Num 100, LastNum
                // 100 passes, while Num 100, LastNum 80 is blocked.
                if (detail.Num > detail.LastNum)
                {
                    Alert(Messager, "已使用的票据不能删除！", IconType.Warning);
                    return;
                }

                Loading?.Show();
                // Cancelling still reaches finally, which hides the Loading shown above.
                if (!WinConfirm("确定删除吗？", "操作确认"))
                {
                    return;
                }
                await ServiceRequestV2.Post("fp/view/spec/delete")
                    .Add("id", detail.Id)
                    .RequestAsync();
                // The local list is updated only after the delete request returns without
                // throwing; no reload is done.
                BillDetailsDatas.Remove(detail);
                Messager?.Success("操作完成");
            }
            catch (Exception e)
            {
                Alert(Messager, "删除失败！" + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        });

        public ICommand CommandRefresh => new ActionCommand(obj =>
        {
            LoadDetailList();
        });

        public ICommand CommandAdd => new ActionCommand(obj =>
        {
            var type = BillTypeItem;
            var cols = new GyInvoiceApplyRec
            {
                UseMode = 0
            };
            if (type != null)
            {
                // The type id is parsed as an int, so a non-numeric id throws here, outside any
                // try block.
                cols.Type = int.Parse(type.id);
            }

            var addDialog = new AddOrModifyFaPiaoLingYongFragment(cols);
            addDialog.Model.Title = "发票领用";
            addDialog.Model.IsAdd = true;
            // AddOK appends the submitted row to the current list instead of reloading.
            addDialog.SubmitedAction = AddOK;
            Fragment.FragmentStackPush(new FragmentHolder(addDialog));
        });

        private void AddOK(GyInvoiceApplyRec row)
        {
            BillDetailsDatas.Add(row);
            Messager?.Success("操作成功！");
        }

        public ICommand CommandEdit => new ActionCommand(obj =>
        {
            var billInfo = BillDetailItem;
            if (billInfo == null)
            {
                return;
            }
            // Editing is blocked only when nothing remains: Num 100, LastNum 0 is refused, but
            // LastNum 80 may still be edited, unlike delete.
            if (billInfo.LastNum <= 0)
            {
                base.ShowErrorMsg("已使用的票据不能修改！");
                return;
            }
            // The dialog receives the TransExp result, while billInfo itself is kept to find the
            // row's position on submit.
            var modifyDialog = new AddOrModifyFaPiaoLingYongFragment(TransExp<GyInvoiceApplyRec, GyInvoiceApplyRec>.Trans(billInfo));
            modifyDialog.Model.Title = "发票领用";
            modifyDialog.Model.IsAdd = false;

            modifyDialog.SubmitedAction = row =>
            {
                var modifyedItem = BillDetailsDatas;
                var idx = modifyedItem.IndexOf(billInfo);
                // The submitted row replaces the old one at the same index, keeping list order.
                modifyedItem[idx] = row;
                Messager?.Success("操作完成！");
            };

            Fragment.FragmentStackPush(new FragmentHolder(modifyDialog));
        });

        public ICommand CommandView => new ActionCommand(obj =>
        {
            var billInfo = BillDetailItem;
            if (billInfo == null)
            {
                return;
            }
            // The view dialog receives only the record Id.
            var addDialog = new ViewFaPiaoUseFragment(billInfo.Id);
            addDialog.Model.Title = "发票使用详情";
            Fragment.FragmentStackPush(new FragmentHolder(addDialog));
        });
    }
}
