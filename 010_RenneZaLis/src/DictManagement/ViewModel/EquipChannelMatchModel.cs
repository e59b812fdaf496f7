/*
 * Backs a paged list of ProjectChange records for matching equipment channels, with search, add,
 * save and delete. InitDatas must run first: it builds the four commands, fills HospitalEquipDatas
 * as an equipment Id-to-Name lookup, and loads TordaVioatas, whose later pages keep arriving in
 * the background. Reload fetches a page into Items and selects its first row. Save either posts a
 * new record and appends it, or, after a confirmation, posts an update. Delete removes the record
 * on the server, then locally, and moves the selection to a neighbour. Request errors appear as
 * warnings through Messager, except in the background page loader.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;
using Renneza.Service.Client;

namespace RenneZa.Lis.DictManagement.ViewModel
{
    class EquipChannelMatchModel : ListViewModel<ProjectChange>
    {
        public string SearchKey { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// Keys are HospitalEquip Ids and values their Names, both boxed as object.
        /// </summary>
        public Dictionary<object,object> HospitalEquipDatas { get => (Dictionary<object,object>)GetValue(); set => SetValue(value); }
        public List<Object> TordaVioatas { get => (List<object>)GetValue(); set => SetValue(value); }
        public string ProjectStyle { get => GetString(); set => SetValue(value); }
        public ICommand CommandNew { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand CommandReload { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand CommandSave { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand CommandDelete { get => (ICommand)GetValue(); set => SetValue(value); }
        public override void OnCommandRefresh(object parameter)
        {

            // Refresh does nothing until a load has set PageTotal above zero, so the first load
            // has to come through CommandReload.
            if (PageTotal > 0)
            {
                EquipProjectMatchDatas(parameter);
            }
        }
        /// <summary>
        /// 获取对照项目列表
        /// </summary>
        /// <param name="pageIndex"></param>
        private async void EquipProjectMatchDatas(object pageIndex)
        {
            try
            {

                Loading?.Show();

                // Any parameter that is not an int, such as null, falls back to page 0.
                this.PageIndex = pageIndex as int? ?? 0;
                ResponseEntityV2 response = await LisApiUtils.EquipChannelChangeDatas(PageSize, PageIndex, SearchKey);

                // The total is read before the rows, so the paging state matches this response.
                this.PageTotal = response.One<int>("total");
                var datas = response.List<ProjectChange>();
                this.Items = new ObservableCollection<ProjectChange>(datas);
                // The first row is selected only when the page has rows; on an empty page the
                // previous selection stays.
                if ((datas?.Count ?? 0) > 0)
                {
                    this.SelectedItem = datas[0];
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
        public void AddEquipProjectMatch(object obj)
        {
            this.SelectedItem = new ProjectChange();
            // Validation runs and its errors are cleared at once, so the new item starts with no
            // error state.
            this.SelectedItem.Validate();
            this.SelectedItem.ClearError();

        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="obj"></param>
        private async void EquipProjectMatchSave(object obj)
        {
            try
            {
                // The branches are exclusive: a missing selection, then failed validation, then an
                // empty Id (a new record) are checked in that order, and only an existing record
                // reaches the confirm-and-update branch.
                if (this.SelectedItem == null)
                {
                    Messager?.Warning("请选择要保存的对照");
                }
                else if (!this.SelectedItem.Validate())
                {
                    Messager?.Warning(this.SelectedItem.ErrorMessage);
                }
                else if (string.IsNullOrWhiteSpace(this.SelectedItem.Id))
                {
                    // The server returns the new record's Id. Storing it means a later save of the
                    // same item takes the update branch instead of adding it again.
                    var addId = await ServiceRequestV2.Post(LisConstant.CHANNEL_CHANGE_ADD).AddDataValues(this.SelectedItem).RequestOne<string>("Id");

                    this.SelectedItem.Id = addId;
                    this.Items.Add(this.SelectedItem);
                    Messager?.Success("添加成功");
                }
                else if (WdWinUtils.WinConfirm("是否保存改变？"))
                {
                    // An update leaves Items untouched, because the edited item is already in the
                    // list.
                    await ServiceRequestV2.Post(LisConstant.CHANNEL_CHANGE_UPDATE).AddDataValues(this.SelectedItem).RequestAsync();

                    Messager?.Success("保存成功");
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
        /// <summary>
        /// 删除对照
        /// </summary>
        /// <param name="obj"></param>
        private async void DeleteEquipProjectMatch(object obj)
        {


            try
            {
                if (this.SelectedItem == null)
                {
                    return;
                }
                if (!WdWinUtils.WinConfirm("删除信息不可恢复，是否确认？"))
                {
                    return;
                }
                await ServiceRequestV2.Post(LisConstant.CHANNEL_CHANGE_DEL).Arg("id", this.SelectedItem.Id).RequestAsync();

                // Example: with Items [A, B, C], deleting C removes index 2 and leaves a count of
                // 2. Because delIndex equals the count, it steps back to 1 and B is selected.
                // Deleting A leaves delIndex at 0, which now holds B.
                int delIndex = this.Items.IndexOf(this.SelectedItem);
                if (delIndex >= 0)
                {
                    this.Items.RemoveAt(delIndex);
                }
                else
                {
                    delIndex = 0;
                }
                if (this.Items.Count > 0)
                {
                    // This only steps back when the removed item was the last one, so the index
                    // stays inside the shortened list.
                    if (delIndex == this.Items.Count && delIndex > 0)
                    {
                        delIndex--;
                    }
                    this.SelectedItem = this.Items[delIndex];
                }
                Messager?.Success("删除成功");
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
                // The same loader backs reload, so the command parameter becomes the page index.
                CommandReload = new ActionCommand(EquipProjectMatchDatas, 500);
                CommandNew = new ActionCommand(AddEquipProjectMatch, 500);
                CommandSave = new ActionCommand(EquipProjectMatchSave, 500);
                CommandDelete = new ActionCommand(DeleteEquipProjectMatch, 500);
                ProjectStyle = "";
                // The equipment request runs before the TordaVioatas request. A failure in either
                // skips everything after it in this method.
                var equipResponse = await LisApiUtils.HospitalEquipmentDatas(StateType.Use, "", 200, 0);
                var equipList = equipResponse.List<HospitalEquip>();
                // A duplicate equipment Id makes ToDictionary throw. The catch then reports it; the
                // commands above are already assigned.
                this.HospitalEquipDatas = equipList.ToDictionary(k => (object)k.Id, v => (object)v.Name);

                var prjResponse = await LisApiUtils.TordaVioatas(StateType.Use, 50, 0);
                var total = prjResponse.One<int>("total");
                var pageDatas = prjResponse.List<ExpandoObject>();


                // Page 0 is copied into a fresh list, and the background loader appends to that
                // same instance.
                this.TordaVioatas = new List<object>(pageDatas);

                // This is not awaited, so the remaining pages still load after this method
                // returns. Later pages are appended to the same TordaVioatas list set
                // above.
                LoadTordaVioatas(total);
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
        }
        /// <summary>
        /// 后台持续加载检验项目
        /// </summary>
        /// <param name="projectTotal"></param>
        private async void LoadTordaVioatas(int projectTotal)
        {
            try
            {
                const int pgSize = 50;


                // This is a ceiling division. For example, a total of 120 gives 120 / 50 = 2 plus
                // 1 for the remainder of 20, so 3 pages.
                int pageTotal = (projectTotal / pgSize) + (projectTotal % pgSize > 0 ? 1 : 0);
                // The loop starts at page 1 because InitDatas has already loaded page 0. A total
                // of 50 or less runs no iterations.
                for (var i = 1; i < pageTotal; i++)
                {


                    var pageResponse = await LisApiUtils.TordaVioatas(StateType.Use, 50, i);
                    var pageDatas = pageResponse.List<ExpandoObject>();

                    // A failed page ends the loop and drops the remaining pages, and the catch
                    // below shows no message.
                    TordaVioatas.AddRange(new List<object>(pageDatas));

                }


            }
            catch (Exception ex)
            {
            }
        }


    }


}
