/*
 * Backs a screen that lists specimen type entries and lets a user add, edit, delete, enable and
 * disable them through service requests. InitDatas must run first: it sets IsSuperAdmin, loads the
 * list into RootExemplarTypes, and creates the reload command and, only for the super
 * administrator, the editing commands. Each editing handler works on ExemplarTypeItem, the
 * selected row, and copies a successful server result into that object and the bound collection.
 * The handlers are async void, so each one catches its own errors, shows them through Messager and
 * hides the loading indicator in finally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;
using Renneza.Service.Client;

namespace RenneZa.Lis.DictManagement.ViewModel
{
    /// <summary>
    /// 标本类型设置
    /// </summary>
    class BiaoBenTypeModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 医院名称是否为空（为空需要填写医院名称）
        /// </summary>
        public bool NameEmpty
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否是超级管理员
        /// </summary>
        public bool IsSuperAdmin
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 委托单类型我的主单集合
        /// </summary>
        public ObservableCollection<ExemplarInfo> RootExemplarTypes
        {
            // Bound list of entries; handlers append saved items and remove deleted ones, while
            // reload replaces the whole collection.
            get { return GetValue() as ObservableCollection<ExemplarInfo>; }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医院的标本类型集合
        /// </summary>
        public List<ExemplarInfo> HosExemplarTypes
        {
            get { return GetValue() as List<ExemplarInfo>; }
            set { SetValue(value); }
        }


        /// <summary>
        /// 当前的行的数据
        /// </summary>
        public ExemplarInfo ExemplarTypeItem
        {
            // Selected row that the save, delete, enable, disable and name-change handlers act on;
            // a new unsaved item from AddExemplarType exists only here.
            get { return GetValue() as ExemplarInfo; }
            set { SetValue(value); }
        }

        /// <summary>
        /// 增加条目的命令
        /// </summary>
        public ICommand CommandSuperAdd
        {
            get { return GetValue() as ICommand; }
            set { SetValue(value); }
        }

        /// <summary>
        /// 重新加载的命令
        /// </summary>
        public ICommand CommandReload
        {
            get { return GetValue() as ICommand; }
            set { SetValue(value); }
        }

        /// <summary>
        /// 保存的命令
        /// </summary>
        public ICommand CommandSave
        {
            get { return GetValue() as ICommand; }
            set { SetValue(value); }
        }


        /// <summary>
        /// 删除的命令
        /// </summary>
        public ICommand CommandDelete
        {
            get { return GetValue() as ICommand; }
            set { SetValue(value); }
        }

        /// <summary>
        /// 启用的命令
        /// </summary>
        public ICommand CommandEnable
        {
            get { return GetValue() as ICommand; }
            set { SetValue(value); }
        }


        /// <summary>
        /// 禁用的命令
        /// </summary>
        public ICommand CommandDisable
        {
            get { return GetValue() as ICommand; }
            set { SetValue(value); }
        }


        /// <summary>
        /// 中文名改变的命令
        /// </summary>
        public ICommand CommandNameChanged
        {
            get { return GetValue() as ICommand; }
            set { SetValue(value); }
        }


        /// <summary>
        /// 增加条目
        /// </summary>
        public void AddExemplarType(object obj)
        {
            // Only the super administrator may start a new entry; for others the call does
            // nothing. The new item has no Id, which the other handlers read as not yet stored,
            // and it joins RootExemplarTypes only after a save or enable succeeds.
            if (IsSuperAdmin)
            {
                ExemplarTypeItem = new ExemplarInfo();
                ExemplarTypeItem.Validate();
                ClearError();
            }
        }

        /// <summary>
        /// 当改变名称之后
        /// </summary>
        /// <param name="obj"></param>
        private void NameChanged(object obj)
        {
            // The code update runs on a thread-pool task that is not awaited, so the command
            // returns at once. Codes are regenerated only for unsaved items with an empty Id, so a
            // stored item keeps its PyCode and WbCode when its name is edited; an empty name
            // clears both.
            Task.Run(() =>
            {
                if (ExemplarTypeItem != null)
                {
                    if (string.IsNullOrEmpty(ExemplarTypeItem.Id))
                    {
                        if (string.IsNullOrEmpty(ExemplarTypeItem.Name))
                        {
                            ExemplarTypeItem.PyCode = "";
                            ExemplarTypeItem.WbCode = "";
                        }
                        else
                        {
                            ExemplarTypeItem.PyCode = PyWbCode.getPyCode(ExemplarTypeItem.Name);
                            ExemplarTypeItem.WbCode = PyWbCode.getWbCode(ExemplarTypeItem.Name);

                        }
                    }
                }
            });
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="obj"></param>
        private async void ExemplarTypeSave(object obj)
        {
            try
            {
                // A failed validation stops the save before any request is sent and shows the
                // item's ErrorMessage.
                if (!ExemplarTypeItem.Validate())
                {
                    Messager?.Warning(ExemplarTypeItem.ErrorMessage);
                    return;
                }
                //增加
                if (string.IsNullOrEmpty(ExemplarTypeItem.Id))
                {
                    // An empty Id means the row was never stored, so it is created. The returned
                    // Id is written back, the item is marked enabled (IsUse = 1) and appended to
                    // the list so it appears without a reload.
                    var id = await ServiceRequestV2.Post(LisConstant.EXEMPLAR_TYPE_ADD)
                                  .AddDataValues(ExemplarTypeItem, true, true)
                                  .Add("lastName", true)
                                  .RequestOne<string>("Id");
                    ExemplarTypeItem.Id = id;
                    ExemplarTypeItem.IsUse = 1;
                    RootExemplarTypes.Add(ExemplarTypeItem);
                    Messager?.Success("增加成功");
                    return;
                }
                // Updating a stored row needs the user's confirmation; declining returns with no
                // request and no message.
                if (!RenneZa.His.Common.WdWinUtils.WinConfirm("确认要修改么?"))
                {
                    return;
                }
                // Disabled items (IsUse 0) cannot be edited; the thrown exception is caught below
                // and its text shown as a warning.
                if (string.IsNullOrEmpty(ExemplarTypeItem.Id) || ExemplarTypeItem.IsUse == 0)
                {
                    throw new Exception("该项目已失效,你不能修改,请增加新的项目");
                }
                await ServiceRequestV2.Post(LisConstant.EXEMPLAR_TYPE_UPDATE)
                                  .AddDataValues(ExemplarTypeItem, true)
                                  .RequestAsync();
                Messager?.Success("修改成功！");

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
        /// 删除主条目
        /// </summary>
        /// <param name="obj"></param>
        private async void DeleteExemplarType(object obj)
        {
            try
            {
                // Throws when no row is selected, so the lines below can use ExemplarTypeItem.
                CheckEmptyRow();
                // An unsaved row has nothing on the server to delete, so this is reported instead
                // of sent.
                if (string.IsNullOrEmpty(ExemplarTypeItem.Id))
                {
                    throw new Exception("该标本没有保存,不需要删除");
                }
                await ServiceRequestV2.Post(LisConstant.EXEMPLAR_TYPE_DEL)
                              .Arg("Id", ExemplarTypeItem.Id).RequestAsync();
                // After the delete succeeds, the row is removed and a neighbour is selected. With
                // three rows, deleting index 2 leaves Count 2; index then equals Count, so it
                // steps back to 1, the new last row. Deleting index 0 selects the row that moved
                // into index 0. If the item was not in the list, the first row is selected. If the
                // list is now empty, the selection stays unchanged.
                var index = RootExemplarTypes.IndexOf(ExemplarTypeItem);
                if (index >= 0)
                {
                    RootExemplarTypes.RemoveAt(index);
                }
                else
                {
                    index = 0;
                }
                if (RootExemplarTypes.Count > 0)
                {
                    if (index == RootExemplarTypes.Count && index > 0)
                    {
                        index--;
                    }
                    ExemplarTypeItem = RootExemplarTypes[index];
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

        /// <summary>
        /// 启用
        /// </summary>
        /// <param name="obj"></param>
        private async void EnableExemplarType(object obj)
        {
            try
            {
                CheckEmptyRow();
                var id = ExemplarTypeItem.Id;
                if (ExemplarTypeItem.IsUse == 1)
                {
                    throw new Exception("该项目已经启用，不需要重新启用");
                }

                // An unsaved item is enabled by creating it, after the same validation as save,
                // but no lastName value is sent. A stored item is switched on by the IS_USE
                // request with IsUse true.
                if (string.IsNullOrEmpty(ExemplarTypeItem.Id))
                {
                    if (!ExemplarTypeItem.Validate())
                    {
                        throw new Exception(ExemplarTypeItem.ErrorMessage);
                    }
                    id = await ServiceRequestV2.Post(LisConstant.EXEMPLAR_TYPE_ADD)
                          .AddDataValues(ExemplarTypeItem, true, true)
                         .RequestOne<string>("Id");
                    ExemplarTypeItem.Id = id;
                    RootExemplarTypes.Add(ExemplarTypeItem);
                }
                else
                {
                    await ServiceRequestV2.Post(LisConstant.EXEMPLAR_TYPE_IS_USE)
                             .Add("Id", ExemplarTypeItem.Id, false)
                             .Add("IsUse", true, false)
                             .RequestAsync();
                }
                // The local flag is set only after the request succeeds; a failed request throws
                // past this line and leaves IsUse unchanged.
                ExemplarTypeItem.IsUse = 1;
                Messager?.Success("启用成功");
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
        /// 禁用
        /// </summary>
        /// <param name="obj"></param>
        private async void DisableExemplarType(object obj)
        {
            try
            {
                CheckEmptyRow();
                var id = ExemplarTypeItem.Id;
                // Disabling is refused when IsUse is already 0.
                if (ExemplarTypeItem.IsUse == 0)
                {
                    throw new Exception("该项目已经禁用，不需要重新禁用");
                }

                await ServiceRequestV2.Post(LisConstant.EXEMPLAR_TYPE_IS_USE)
                                .Add("Id", ExemplarTypeItem.Id, false)
                                .Add("IsUse", false, false)
                                .RequestAsync();

                // As with enabling, IsUse becomes 0 locally only after the server call completes.
                ExemplarTypeItem.IsUse = 0;
                Messager?.Success("禁用成功");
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
        /// 检查空行
        /// </summary>
        private void CheckEmptyRow()
        {
            // Shared guard for delete, enable and disable; its message becomes the warning shown
            // by each caller's catch.
            if (ExemplarTypeItem == null)
            {
                throw new Exception("请选择要操作的行");
            }
        }


        /// <summary>
        /// 初始化数据
        /// </summary>
        internal void InitDatas()
        {
            // True only when the current hospital code equals "10000". It decides which commands
            // exist and whether AddExemplarType acts.
            IsSuperAdmin = RenneZa.His.Common.His.his.HospitalCode.Equals("10000");
            // Loads the list at once; the call is async void, so InitDatas continues before the
            // data arrives.
            BiaoBenTypeInit(null);
            //刷新命令
            CommandReload = new ActionCommand(BiaoBenTypeInit, 500);
            // Editing commands are created only for the super administrator. For other users those
            // properties stay null, so only reload is available.
            if (IsSuperAdmin)
            {
                CommandSave = new ActionCommand(ExemplarTypeSave,500);//保存命令
                CommandDelete = new ActionCommand(DeleteExemplarType, 500);//删除项目
                CommandEnable = new ActionCommand(EnableExemplarType, 500);//启用项目
                CommandDisable = new ActionCommand(DisableExemplarType, 500);//禁用该项目
                CommandNameChanged = new ActionCommand(NameChanged, 0);//中文名改变
                CommandSuperAdd = new ActionCommand(AddExemplarType, 0);//增加条目
            }
        }

        /// <summary>
        /// 准备标本类型数据
        /// </summary>
        private async void BiaoBenTypeInit(object obj)
        {
            try
            {
                Loading?.Show();
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add("size", 200);
                dict.Add("page", 0);
                dict.Add("stateType", (int)Models.StateType.All);
                List<ExemplarInfo> datas = await LisApiUtils.BiaoBenTypdDatas(Models.StateType.All);
                // Each load replaces the collection with a new instance, so later Add and RemoveAt
                // calls act on the latest list. The first row becomes the selected item when any
                // data arrives.
                RootExemplarTypes = new ObservableCollection<ExemplarInfo>(datas);
                if (datas?.Count > 0)
                {
                    ExemplarTypeItem = datas[0];
                }
            }
            catch (Exception ex)
            {
                // On a load failure, RootExemplarTypes and the selection keep their previous
                // values.
                Messager.Warning(ex.Message);
            }
            finally
            {
                // Hides the indicator shown at the start of the load, whether or not it succeeded.
                Loading?.Hide();
            }
        }
    }
}
