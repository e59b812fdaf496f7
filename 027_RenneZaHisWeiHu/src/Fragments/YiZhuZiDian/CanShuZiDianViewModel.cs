/*
 * Manages the current hospital's parameter list and its commands. A refresh loads every parameter
 * for the hospital code into DbParameters. FilterParam then rebuilds ParameterDatas from that list
 * using FilterKey. Add and update open an edit fragment on Fragment's stack. Delete posts to the
 * API and then removes the item from both lists. Copy lets the user pick another hospital, copies
 * its parameters, and reloads. Fragment must be assigned before add, update or copy run, because
 * those paths dereference it without a null check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Windows.Input;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.WeiHu.Dialogs.YiZhuZiDian;

namespace RenneZa.His.WeiHu.Fragments.YiZhuZiDian
{
    public class CanShuZiDianViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Holds the unfiltered result of the last load and stays null until a load succeeds;
        /// FilterParam treats null as an empty list.
        /// </summary>
        private List<GyParameter> DbParameters;

        private FragmentList _Fragment;

        public FragmentList Fragment
        {
            get => _Fragment;
            set => _Fragment = value;
        }

        public string FilterKey
        {
            get => GetString("FilterKey");
            // The value is stored first so that FilterParam reads the new key, which means every
            // keystroke re-filters at once.
            set
            {
                SetValue(value, "FilterKey");
                FilterParam();
            }
        }

        public ObservableCollection<GyParameter> ParameterDatas
        {
            get => (ObservableCollection<GyParameter>)GetValue("ParameterDatas");
            set => SetValue(value, "ParameterDatas");
        }

        /// <summary>
        /// 参数对象
        /// </summary>
        public GyParameter ParameterItem
        {
            get => (GyParameter)GetValue("ParameterItem");
            set => SetValue(value, "ParameterItem");
        }

        /// <summary>
        /// A null parameter comes from CommandAdd; CommandUpdate passes the result of
        /// TransExp.Trans on the selected item.
        /// </summary>
        public void AddOrUpdateCanShuGuanLiData(GyParameter parameter)
        {
            var fragment = new AddOrModifyCanShuGuanLiFragment(parameter);
            Fragment.FragmentStackPush(new FragmentHolder(fragment), -1);
        }

        /// <summary>
        /// Because this is async void, the caller cannot await it, so failures are caught here and
        /// shown as warnings.
        /// </summary>
        private async void LoadCanShuGuanLiData()
        {
            try
            {
                Loading?.Show();
                DbParameters = await RenneZa.Api.V2.His.Api.GyParameterApi.HospitalParameters(RenneZa.His.Common.His.his.HospitalCode);
                // The filter is reapplied after loading, so any key already typed still applies to
                // the fresh data.
                FilterParam();
            }
            catch (Exception e)
            {
                Messager.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// A null or empty key shows everything; otherwise an item is kept if its name, value,
        /// explanation or ID text contains the key. The else-if chain adds each item at most once.
        /// For example, key "10" keeps the item with ID 1001 even when none of its text fields
        /// contain "10".
        /// </summary>
        private void FilterParam()
        {
            var temp = DbParameters ?? new List<GyParameter>();
            var key = FilterKey;
            if (!string.IsNullOrEmpty(key))
            {
                List<GyParameter> list = new List<GyParameter>();
                foreach (var item in temp)
                {
                    if (item.SysName != null && item.SysName.Contains(key))
                    {
                        list.Add(item);
                    }
                    else if(item.SysValue != null && item.SysValue.Contains(key))
                    {
                        list.Add(item); 
                    }
                    else if(item.SysExplain != null && item.SysExplain.Contains(key))
                    {
                        list.Add(item); 
                    }
                    else if(item.Id.ToString().Contains(key))
                    {
                        list.Add(item); 
                    }
                    
                }

                temp = list;
            }

            // A new collection replaces the bound one rather than mutating it in place.
            ParameterDatas = new ObservableCollection<GyParameter>(temp);
        }

        public ICommand CommandAdd => new ActionCommand(
            obj => { AddOrUpdateCanShuGuanLiData(null); }, 500);

        public override void OnCommandRefresh(object parameter)
        {
            LoadCanShuGuanLiData();
        }

        public ICommand CommandUpdate => new ActionCommand(obj =>
        {
            var param = ParameterItem;
            if (param == null)return;
            var copy = TransExp<GyParameter, GyParameter>.Trans(param);
            AddOrUpdateCanShuGuanLiData(copy);
        }, 500);


        public ICommand CommandDel => new ActionCommand(
            async obj =>
            {
                try
                {
                    // Loading is shown before the early returns; the finally block still hides it
                    // on those paths.
                    Loading?.Show();
                    var param = ParameterItem;
                    if (param == null)return;

                    if (!WdWinUtils.WinConfirm($"确定要删除{param.SysName}吗?", "删除"))return;

                    await ServiceRequestV2.Post("API/GyParameter/ToDel")
                        .Arg("Id", param.Id.ToString()).RequestAsync();
                    Messager?.Success("删除成功");
                    // Removing the item from DbParameters as well stops a later filter change from
                    // bringing the deleted row back before a reload.
                    ParameterDatas.Remove(param);
                    DbParameters?.Remove(param);
                    param = null;
                }
                catch (Exception e)
                {
                    Messager?.Warning(e.Message);
                }
                finally
                {
                    Loading?.Hide();
                }
            }, 500
        );
        /// <summary>
        /// 复制他院
        /// </summary>
        public ICommand CommandCopy => new ActionCommand(
            async obj =>
            {
                try
                {
                var hos = await RenneZa.Api.V2.His.Api.GyDictHospitalInfoApi.Hospitals();
                var itemsCtrl = new FindSearchBoxPanel("请选择医院")
                {
                    Items = hos,
                    ActionTask = async (rowData) =>
                    {
                        // The chosen row's dynamic Id is sent as HospitalCode, and the response's
                        // "icount" field is read as the number of parameters copied.
                        var id = await ServiceRequestV2
                            .Post("API/GyParameter/CopyParameterByHospital")
                            .Arg("HospitalCode", (string)((dynamic)rowData).Id)
                            .RequestOne<int>("icount");
                        Messager?.Success($"复制成功{id}项");
                        // Reloading makes the copied parameters appear under the current filter.
                        LoadCanShuGuanLiData();
                    }
                };
                // The picker is pushed on the parent fragment's stack, not on this list's own
                // fragment.
                Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(itemsCtrl), -1);
                }
                catch (Exception e)
                {
                    Messager?.Warning(e.Message);
                }
            },
            500);
        public CanShuZiDianViewModel()
        {

        }
    }
}
