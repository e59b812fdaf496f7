/*
 * A WPF list view model for InterfaceCompare records that pages through them by SearchKey, and
 * creates, edits and deletes them through service calls. InitDatas must run after construction,
 * because it fills the option sources and assigns CommandReload, CommandNew, CommandSave and
 * CommandDelete, which stay null until then. GroupMatchDatas replaces Items with one fetched page
 * and selects the first row. Save and delete act on SelectedItem and update Items in place without
 * reloading. Request failures in these actions show as warnings, but failures during
 * initialisation and group loading are silently swallowed.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Renneza.Service.Client;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.DictManagement.ViewModel
{
    class GroupMatchModel : ListViewModel<InterfaceCompare>
    {
        /// <summary>
        /// 搜索内容
        /// </summary>
        public string SearchKey
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 外部系统
        /// </summary>
        public Dictionary<object, object> OutSystem
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 检验组
        /// </summary>
        public List<object> GroupDatas
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 检验组英文
        /// </summary>
        public string GroupStyle
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 外部系统组
        /// </summary>
        public List<object> OutGroupDatas
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 外部系统组英文
        /// </summary>
        public string OutGroupStyle
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 外部系统组Key
        /// </summary>
        public string OutGroupKey
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 外部系统组Value
        /// </summary>
        public string OutGroupValue
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public ICommand CommandNew
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CommandReload
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CommandSave
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CommandDelete
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CommandOutSystemChanged
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The reload only happens once an earlier load has stored a positive PageTotal; while it
        /// is zero the call does nothing, so the first page has to come through CommandReload.
        /// </summary>
        public override void OnCommandRefresh(object parameter)
        {
            if (PageTotal > 0)
                GroupMatchDatas(parameter);
        }
        //刷新数据
        private async void GroupMatchDatas(object pageIndex)
        {
            try
            {
                Loading?.Show();
                // A parameter that is not an int, such as null or a string, falls back to page 0.
                this.PageIndex = pageIndex as int? ?? 0;
                var resEntity = await LisApiUtils.OutSysMathcDatas(PageSize, PageIndex, SearchKey);
                this.PageTotal = resEntity.One<int>("total", true);
                var datas = resEntity.List<InterfaceCompare>("data", true);
                // A new collection replaces Items rather than refilling the old one, so the
                // previous page's rows are dropped as a whole.
                Items = new System.Collections.ObjectModel.ObservableCollection<InterfaceCompare>(datas);
                // An empty page leaves SelectedItem as it was.
                if ((datas?.Count ?? 0) > 0)
                {
                    SelectedItem = datas[0];
                }
            }
            catch (Exception ex)
            {
                Messager.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        //新建数据
        public void AddGroupMatch(object obj)
        {
            // The new record is only selected here and is not added to Items; GroupMatchSave adds
            // it once the server returns an id.
            this.SelectedItem = new InterfaceCompare();
            // Validation runs and its errors are cleared right after, so the blank record starts
            // without error state showing.
            this.SelectedItem.Validate();
            this.SelectedItem.ClearError();
        }
        //保存数据
        private async void GroupMatchSave(object obj)
        {
            try
            {
                if (this.SelectedItem == null)
                {
                    Messager?.Warning("请选中数据后重试！");
                    return;
                }
                if (!this.SelectedItem.Validate())
                {
                    Messager?.Warning(this.SelectedItem.ErrorMessage);
                    return;
                }
                // A null or whitespace Id marks a record the server has not stored yet, so it
                // takes the add path; any other Id is an update.
                if (string.IsNullOrWhiteSpace(this.SelectedItem.Id))
                {
                    //添加
                    var Id = await ServiceRequestV2.Post($"{LisConstant.OUT_SYS_MATCH_ADD}")
                        .AddDataValues(this.SelectedItem, true)
                        .RequestOne<string>("id");
                    // The server-assigned id is written back so that a second save of the same
                    // record goes to the update path instead of adding it again.
                    this.SelectedItem.Id = Id;
                    // The item is appended locally and PageTotal is left unchanged.
                    this.Items.Add(this.SelectedItem);
                    Messager?.Success("新增成功！");
                }
                else
                {
                    // If the user declines, the edits stay in the in-memory record but are not
                    // sent.
                    if (!WdWinUtils.WinConfirm("是否确认修改数据", "温馨提示"))
                    {
                        return;
                    }
                    //保存
                    await ServiceRequestV2.Post($"{LisConstant.OUT_SYS_MATCH_UPDATE}")
                        .AddDataValues(this.SelectedItem, true, false)
                        .RequestAsync();
                    Messager?.Success("保存成功！");
                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        // 删除数据
        private async void DeleteGroupMatch(object obj)
        {
            try
            {
                if (this.SelectedItem == null)
                {
                    return;
                }
                if (!WdWinUtils.WinConfirm("您确定要删除选中的数据吗?", "温馨提示"))
                {
                    return;
                }
                //删除
                await ServiceRequestV2.Post($"{LisConstant.OUT_SYS_MATCH_DEL}")
                    .Arg("Id", this.SelectedItem.Id)
                    .RequestAsync();
                // The selection moves to the row that takes the deleted row's place. With three
                // rows, deleting index 2 leaves a count of 2, so the index steps back to 1 (the
                // new last row); deleting index 0 selects the new index 0. When the list becomes
                // empty, no new row is selected.
                int selectdTemp = this.Items.IndexOf(this.SelectedItem);
                this.Items.RemoveAt(selectdTemp);
                if (this.Items.Count > 0)
                {
                    if (selectdTemp == this.Items.Count && selectdTemp > 0)
                        selectdTemp--;
                    this.SelectedItem = this.Items[selectdTemp];
                }
                Messager?.Success("删除成功!");
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        internal async void InitDatas()
        {
            try
            {
                // These strings, like OutGroupKey and OutGroupValue below, are values for the view
                // to read the options by and carry no data themselves.
                GroupStyle = "Dictionary";
                OutGroupStyle = "System";
                var datas = await LisApiUtils.OutSysTypeDatas();
                // Entries whose value equals HDict.altera_sys are dropped, and keys and values are
                // boxed to object; a null result leaves OutSystem null.
                OutSystem = datas?.FindAll(a => !HDict.altera_sys.Equals(a.Value)).ToDictionary(k => (object)k.Key, v => (object)v.Value);

                OutGroupKey = "Key";
                OutGroupValue = "Value";

                // Both loaders are async void and are not awaited, so the commands below are
                // assigned before the option lists finish loading.
                LoadGroupDatas();
                LoadOutGroupDatas();

                CommandReload = new ActionCommand(this.GroupMatchDatas);
                CommandNew = new ActionCommand(this.AddGroupMatch);
                CommandSave = new ActionCommand(this.GroupMatchSave);
                CommandDelete = new ActionCommand(this.DeleteGroupMatch);
            }
            catch (Exception ex)
            {
            }
        }

        public GroupMatchModel() : base()
        {
        }

        #region private method

        //计算弹出列表数目
        private async void LoadGroupDatas()
        {
            try
            {
                // The first request below passes 200 directly, so it must stay equal to topMax for
                // the page count to match.
                int topMax = 200;
                
                int pageIndex = 0;
                {
                    var respEntity = await LisApiUtils.GroupDatas(StateType.Use, "", 200, 0, "");
                    // "result" is read as the total row count and drives how many more pages are
                    // requested.
                    int result = respEntity.One<int>("result", true);
                    var datas = respEntity.List<ExpandoObject>("datas", true);

                    GroupDatas = new List<object>(datas);
                    // This rounds up to pages of topMax rows. A result of 230 gives 1 + 1 = 2, and
                    // a result of 200 gives 1.
                    pageIndex = result / topMax + (result % topMax > 0 ? 1 : 0);
                }
                // Page 0 is already loaded, so the loop starts at 1. With a result of 230 it runs
                // once, for page 1.
                for (int i = 1; i < pageIndex; i++)
                {
                    var respEntity = await LisApiUtils.GroupDatas(StateType.Use, "", topMax, i, "");
                    var datas = respEntity.List<ExpandoObject>("datas", true);
                    // Later pages are appended to the list already assigned, so the GroupDatas
                    // setter is not called again for them.
                    this.GroupDatas.AddRange(new List<Object>(datas));
                }
            }
            catch (Exception ex)
            {
            }
        }

        private async void LoadOutGroupDatas()
        {
            try
            {
                // External groups come from one request scoped to the current hospital code, with
                // no paging.
                var respEntity = await LisApiUtils.GroupOutDatas(His.Common.His.his.HospitalCode);
                var datas = respEntity.List<ExpandoObject>("datas", true);
                this.OutGroupDatas = new List<object>(datas);
            }
            catch (Exception ex)
            {
                // On failure an empty list is assigned, so OutGroupDatas is never left null after
                // this method finishes.
                this.OutGroupDatas = new List<object>();
            }
        }

        #endregion private method
    }
}
