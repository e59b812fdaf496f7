/*
 * Drives a screen for system parameters. It keeps a paged list of shared parameters
 * (RootDictSysParams) and a working list (OptDictSysParams) that the edit commands act on. For a
 * super admin, whose hospital code equals the test-hospital constant, the working list is the same
 * collection as the shared list, so rows are added, saved and deleted there directly. For any
 * other hospital, the working list is loaded separately and filled by copying a selected shared
 * row, and its values are changed through a pushed text-input panel. InitDatas must run first,
 * because it sets IsSuperAdmin, starts the load and creates the commands. Each handler checks
 * OptSysParamItem, posts to the service, then mirrors the result locally and reports through
 * Messager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Renneza.Service.Client;
using RenneZa.His.Common;
using RenneZa.Controls.Component;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.DictManagement.ViewModel
{
    /// <summary>
    /// 系统字典
    /// </summary>
    class SysParamModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Host used by UpdateDictSysParam to push the value-input panel, so it must be assigned
        /// before CommandEdit is invoked.
        /// </summary>
        internal Fragment Fragment { get; set; }
        /// <summary>
        /// 添加 or 修改
        /// </summary>
        public bool IsAdd { get => GetBool(SysParamConstant.IS_ADD); set => SetValue(value, SysParamConstant.IS_ADD); }
        /// <summary>
        /// 是否超级管理员
        /// </summary>
        public bool IsSuperAdmin { get => GetBool(SysParamConstant.IS_SUPER_ADMIN); set => SetValue(value, SysParamConstant.IS_SUPER_ADMIN); }


        /// <summary>
        /// Rows the commands add to and remove from; for a super admin this is the same instance as
        /// RootDictSysParams, so changes show in both.
        /// </summary>
        public ObservableCollection<DictSysParam> OptDictSysParams { get => (ObservableCollection<DictSysParam>)GetValue(SysParamConstant.OPT_DICT_SYS_PARAMS); set => SetValue(value, SysParamConstant.OPT_DICT_SYS_PARAMS); }
        /// <summary>
        /// Any assignment also resets IsAdd to false, so a caller that wants add mode must set
        /// IsAdd after selecting the item, as AddDictSysParam does.
        /// </summary>
        public DictSysParam OptSysParamItem { get => (DictSysParam)GetValue(SysParamConstant.OPT_SYS_PARAM_ITEM); set { SetValue(value, SysParamConstant.OPT_SYS_PARAM_ITEM); IsAdd = false; } }

        /// <summary>
        /// Current page of shared parameters, replaced as a new collection on every
        /// RequestRootSysParams call.
        /// </summary>
        public ObservableCollection<DictSysParam> RootDictSysParams { get => (ObservableCollection<DictSysParam>)GetValue(SysParamConstant.ROOT_DICT_SYS_PARAMS); set => SetValue(value, SysParamConstant.ROOT_DICT_SYS_PARAMS); }
        /// <summary>
        /// Shared row chosen as the source for HosDictSysParamSave.
        /// </summary>
        public DictSysParam RootDictSysParamsItem { get => (DictSysParam)GetValue(SysParamConstant.ROOT_DICT_SYS_PARAMS_ITEM); set => SetValue(value, SysParamConstant.ROOT_DICT_SYS_PARAMS_ITEM); }

        /// <summary>
        /// 搜索条件
        /// </summary>
        public string SearchKey { get => GetString(SysParamConstant.SEARCH_KEY); set => SetValue(value, SysParamConstant.SEARCH_KEY); }

        #region 它，动的啊
        /// <summary>
        /// These commands are created in InitDatas, which assigns either CommandSuperAdd or the
        /// CommandHospitalAdd/CommandEdit pair, leaving the other side null.
        /// </summary>
        public ICommand CommandSuperAdd { get => (ICommand)GetValue(SysParamConstant.COMMAND_SUPER_ADD); set => SetValue(value, SysParamConstant.COMMAND_SUPER_ADD); }
        public ICommand CommandHospitalAdd { get => (ICommand)GetValue(SysParamConstant.COMMAND_HOSPITAL_ADD); set => SetValue(value, SysParamConstant.COMMAND_HOSPITAL_ADD); }
        public ICommand CommandEdit { get => (ICommand)GetValue(SysParamConstant.COMMAND_EDIT); set => SetValue(value, SysParamConstant.COMMAND_EDIT); }

        public ICommand CommandReload { get => (ICommand)GetValue(SysParamConstant.COMMAND_RELOAD); set => SetValue(value, SysParamConstant.COMMAND_RELOAD); }
        public ICommand CommandSave { get => (ICommand)GetValue(SysParamConstant.COMMAND_SAVE); set => SetValue(value, SysParamConstant.COMMAND_SAVE); }
        public ICommand CommandDelete { get => (ICommand)GetValue(SysParamConstant.COMMAND_DEL); set => SetValue(value, SysParamConstant.COMMAND_DEL); }
        public ICommand CommandEnable { get => (ICommand)GetValue(SysParamConstant.COMMAND_ENABLE); set => SetValue(value, SysParamConstant.COMMAND_ENABLE); }
        public ICommand CommandDisable { get => (ICommand)GetValue(SysParamConstant.COMMAND_DISABLE); set => SetValue(value, SysParamConstant.COMMAND_DISABLE); }

        /// <summary>
        /// Prepares a blank item for the save form, and does nothing for anyone but a super admin;
        /// the item has no Id, which later sends DictSysParamSave down its add branch.
        /// </summary>
        public void AddDictSysParam(object obj)
        {
            if (IsSuperAdmin)
            {
                OptSysParamItem = new DictSysParam();
                // Set after OptSysParamItem, because that setter has just cleared IsAdd.
                IsAdd = true;
                // Validation is followed by ClearError, so the new blank item starts without
                // recorded errors.
                OptSysParamItem.Validate();
                OptSysParamItem.ClearError();
            }
        }
        /// <summary>
        /// 修改属性值(tb_sys_param表value)
        /// </summary>
        /// <param name="obj"></param>
        void UpdateDictSysParam(object obj)
        {
            try
            {
                CheckEmptyRow();
                if (!WdWinUtils.WinConfirm("确认变更吗？", "温馨提示"))
                    return;

                string labelText = SysParamConstant.POP_INPUT_VALUE;
                string watermark = SysParamConstant.POP_INPUT_VALUE_PLACEHOLDER;
                string currentValue = OptSysParamItem.Value;

                // Local async void wrapper, so the Task-returning UpdateParamValue can be handed
                // to the panel as a plain callback; errors are caught inside UpdateParamValue
                // itself.
                async void action(string newValue) => await UpdateParamValue(newValue);

                var textPanel = new TextInputPanel(labelText, watermark, currentValue)
                {
                    ActionSubmited = action
                };
                Fragment.FragmentStackPush(new FragmentHolder(textPanel), -1);
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
        }
        /// <summary>
        /// Posts the selected item's fields with the new value added; it reads OptSysParamItem when
        /// the panel is submitted, not when it was opened.
        /// </summary>
        async Task UpdateParamValue(string newValue)
        {
            try
            {
                Loading?.Show();
                await ServiceRequestV2.Post(LisConstant.SYS_PARAM_UPDATE)
                                      .AddDataValues(OptSysParamItem, true, true)
                                      .Add(SysParamConstant.PARAM_VALUE, newValue, false)
                                      .RequestAsync(checkResult: true);
                // The local value changes only after the request succeeds, so on failure the row
                // keeps its old value and the warning shows the exception message.
                OptSysParamItem.Value = newValue;
                Messager?.Success(SysParamConstant.MSG_UPDATE_SUCCESS);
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
        /// An empty Id marks an item that AddDictSysParam created and that was never saved, so it
        /// is inserted; any other item is updated after a confirmation.
        /// </summary>
        async void DictSysParamSave(object obj)
        {
            try
            {
                // On validation failure the item's error message is shown and nothing is sent.
                if (!OptSysParamItem.Validate())
                {
                    Messager?.Warning(OptSysParamItem.ErrorMessage);
                    return;
                }
                if (string.IsNullOrEmpty(OptSysParamItem.Id))
                {
                    string newId = await ServiceRequestV2.Post(LisConstant.SYS_PARAM_ADD)
                                                         .AddDataValues(OptSysParamItem, true, true)
                                                         .Add(JsonHandleType.IS_SHARE, true, false)
                                                         .RequestOne<string>(SysParamConstant.OUT_ID);
                    // The server-issued Id is stored so a later save of this item takes the update
                    // branch instead of inserting again.
                    OptSysParamItem.Id = newId;
                    // New rows are shown as enabled locally instead of reloading the list.
                    OptSysParamItem.IsUse = 1;
                    OptDictSysParams.Add(OptSysParamItem);
                    Messager?.Success(SysParamConstant.MSG_ADD_SUCCESS);
                }
                else if (WdWinUtils.WinConfirm(SysParamConstant.POP_CONFIRM_UPDATE, "温馨提示"))
                {
                    await ServiceRequestV2.Post(LisConstant.SYS_PARAM_UPDATE)
                                          .AddDataValues(OptSysParamItem, true, false)
                                          .RequestAsync(checkResult: true);
                    Messager?.Success(SysParamConstant.MSG_UPDATE_SUCCESS);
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
        /// 共享配置 - 【不有 - 选中的 - 添加到 - 拷贝 - 本院】
        /// </summary>
        /// <param name="obj"></param>
        internal async void HosDictSysParamSave(object obj)
        {
            try
            {
                var sysParamItem = RootDictSysParamsItem;
                if (sysParamItem == null)
                    throw new Exception(SysParamConstant.EX_EMPTY_ROOT_ROW);
                // Example: if the working list already holds a row whose Code matches the selected
                // shared row, the copy is refused with EX_SAVE_CONTAINS before any prompt.
                if (OptDictSysParams.FirstOrDefault(a => a.Code == sysParamItem.Code) != null)
                    throw new Exception(SysParamConstant.EX_SAVE_CONTAINS);
                if (WdWinUtils.WinConfirm(SysParamConstant.POP_ADD_1 + sysParamItem.Name + SysParamConstant.POP_ADD_2, "温馨提示"))
                {
                    //拷贝属性值 保存至本院
                    var newSysParamItem = new DictSysParam
                    {
                        Code = sysParamItem.Code,
                        Value = sysParamItem.Value,
                        Name = sysParamItem.Name,
                        Remark = sysParamItem.Remark
                    };
                    var newId = await ServiceRequestV2.Post(LisConstant.SYS_PARAM_ADD)
                                                     .AddDataValues(newSysParamItem, true, true)
                                                     .RequestOne<string>(SysParamConstant.OUT_ID);
                    newSysParamItem.Id = newId;
                    newSysParamItem.IsUse = 1;
                    OptDictSysParams.Add(newSysParamItem);
                    Messager?.Success(SysParamConstant.MSG_COPY_SUCCESS);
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
        /// 加载列表
        /// </summary>
        /// <param name="parameter"></param>
        public override async void OnCommandRefresh(object parameter)
        {
            if (PageTotal != 0)
                await RequestRootSysParams((parameter as int?) ?? 0);
        }
        /// <summary>
        /// Deletes the selected saved row on the server, then removes it locally and moves the
        /// selection to a neighbour.
        /// </summary>
        async void DeleteDictSysParam(object obj)
        {
            try
            {
                CheckEmptyRow();
                // A row that was never saved has no Id and is rejected with a message.
                if (string.IsNullOrEmpty(OptSysParamItem.Id))
                    throw new Exception(SysParamConstant.EX_DELETE_1);
                await ServiceRequestV2.Post(LisConstant.SYS_PARAM_DEL)
                                      .Arg(SysParamConstant.PARAM_ID, OptSysParamItem.Id)
                                      .RequestAsync(checkResult: true);
                var itemIndex = OptDictSysParams.IndexOf(OptSysParamItem);
                OptDictSysParams.RemoveAt(itemIndex);
                if (OptDictSysParams.Count > 0)
                {
                    // Keeps the selection on the row that took the deleted row's place. With three
                    // rows, deleting index 2 leaves a count of 2, so the index drops to 1 (the new
                    // last row). Deleting index 0 keeps the index at 0, which is now the former
                    // second row. If the list becomes empty, OptSysParamItem is left unchanged.
                    if (itemIndex == OptDictSysParams.Count && itemIndex > 0)
                        itemIndex--;
                    OptSysParamItem = OptDictSysParams[itemIndex];
                }
                Messager?.Success(SysParamConstant.MSG_DELETE_SUCCESS);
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
        /// Enables the selected row; a row whose IsUse is already 1 is rejected before any request.
        /// </summary>
        async void EnableDictSysParam(object obj)
        {
            try
            {
                CheckEmptyRow();
                if (OptSysParamItem.IsUse == 1)
                    throw new Exception(SysParamConstant.EX_ENABLE_2);

                // The flag is sent as a boolean, while the local IsUse is kept as 1/0.
                await ServiceRequestV2.Post(LisConstant.SYS_PARAM_IS_USE)
                                      .Add(SysParamConstant.PARAM_ID, OptSysParamItem.Id, useCamelCase: false)
                                      .Add(JsonHandleType.IS_USE, true, useCamelCase: false)
                                      .RequestAsync(checkResult: true);
                // Updated locally only after the request succeeds.
                OptSysParamItem.IsUse = 1;
                Messager?.Success(SysParamConstant.MSG_ENABLE_SUCCESS);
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
        /// Counterpart of EnableDictSysParam: it rejects rows already at IsUse 0, sends false and
        /// sets IsUse to 0 after success.
        /// </summary>
        async void DisableDictSysParam(object obj)
        {
            try
            {
                CheckEmptyRow();
                if (OptSysParamItem.IsUse == 0)
                    throw new Exception(SysParamConstant.EX_DISABLE_2);

                await ServiceRequestV2.Post(LisConstant.SYS_PARAM_IS_USE)
                                      .Add(SysParamConstant.PARAM_ID, OptSysParamItem.Id, useCamelCase: false)
                                      .Add(JsonHandleType.IS_USE, false, useCamelCase: false)
                                      .RequestAsync(checkResult: true);
                OptSysParamItem.IsUse = 0;
                Messager?.Success(SysParamConstant.MSG_DISABLE_SUCCESS);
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
        /// Throws instead of returning, so each caller stops at once and its catch shows
        /// EX_EMPTY_ROW as a warning.
        /// </summary>
        void CheckEmptyRow()
        {
            if (OptSysParamItem == null)
            {
                throw new Exception(SysParamConstant.EX_EMPTY_ROW);
            }
        }
        #endregion
        #region 初始化
        /// <summary>
        /// Entry point for the screen; the admin check compares the current hospital code with the
        /// test-hospital constant.
        /// </summary>
        internal void InitDatas()
        {
            IsSuperAdmin = RenneZa.His.Common.His.his.HospitalCode.Equals(SysParamConstant.TEST_HOSPITAL);

            // Started before the commands are assigned. As async void it returns at its first
            // await, so the commands are wired while the data is still loading.
            DictSysParamInit(null);
            CommandReload = new ActionCommand(DictSysParamInit);
            CommandSave = new ActionCommand(DictSysParamSave);
            CommandDelete = new ActionCommand(DeleteDictSysParam);
            CommandEnable = new ActionCommand(EnableDictSysParam);
            CommandDisable = new ActionCommand(DisableDictSysParam);
            if (IsSuperAdmin)
            {
                CommandSuperAdd = new ActionCommand(AddDictSysParam, 0);
            }
            else
            {
                CommandHospitalAdd = new ActionCommand(HosDictSysParamSave);
                CommandEdit = new ActionCommand(UpdateDictSysParam);
            }
        }
        /// <summary>
        /// tb_sys_param
        /// </summary>
        /// <param name="obj"></param>
        async void DictSysParamInit(object obj)
        {
            try
            {
                Loading?.Show();
                // Awaited first, so that for a super admin the alias below points at the freshly
                // loaded collection.
                await RequestRootSysParams(0);

                if (IsSuperAdmin)
                {
                    OptDictSysParams = RootDictSysParams; //OptDictSysParams 指向 RootDictSysParams
                }
                else
                {
                    //查询 - 本机构的字典
                    var args = new Dictionary<string, object>
                    {
                        { JsonHandleType.PAGE_SIZE, 200 },
                        { JsonHandleType.PAGE_INDEX,  0 },
                        { JsonHandleType.TYPE, 2 },
                        { JsonHandleType.HOSPITAL_CODE, RenneZa.His.Common.His.his.HospitalCode }
                    };
                    var sysParams = (await ServiceRequestV2.Get(LisConstant.SYS_PARAM_DATAS)
                                                     .Args(args)
                                                     .RequestAsync(checkResult: true))
                                                     .List<DictSysParam>(SysParamConstant.OUT_LIST, true);
                    OptDictSysParams = new ObservableCollection<DictSysParam>(sysParams);
                }

                // The null-conditional covers an unset list: null compared with 0 is false, so
                // nothing is selected.
                if (OptDictSysParams?.Count > 0)
                {
                    OptSysParamItem = OptDictSysParams[0];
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
        /// <summary>
        /// Queries shared parameters always under the test-hospital code with IS_SHARE set,
        /// filtered by SearchKey. TYPE is 2 for a super admin and 1 otherwise.
        /// </summary>
        internal async Task RequestRootSysParams(int pageIndex)
        {
            // The pager shows the page being loaded; the page framework leaves its index to the model.
            PageIndex = pageIndex;
            var args = new Dictionary<string, object>
                    {
                        { JsonHandleType.PAGE_SIZE, PageSize },
                        { JsonHandleType.PAGE_INDEX, pageIndex },
                        { SysParamConstant.SEARCH, SearchKey },
                        { JsonHandleType.HOSPITAL_CODE, SysParamConstant.TEST_HOSPITAL }
                    };
            if (IsSuperAdmin)
                args.Add(JsonHandleType.TYPE, 2);
            else
                args.Add(JsonHandleType.TYPE, 1);

            var responseEntity = await ServiceRequestV2.Get(LisConstant.SYS_PARAM_DATAS)
                                                       .Args(args)
                                                       .Arg(JsonHandleType.IS_SHARE, true)
                                                       .RequestAsync(checkResult: true);
            var sysParams = responseEntity.List<DictSysParam>(SysParamConstant.OUT_LIST, true);
            // A new collection replaces the old one instead of being refilled in place.
            RootDictSysParams = new ObservableCollection<DictSysParam>(sysParams);
            // The total stored here is what OnCommandRefresh checks before paging.
            PageTotal = responseEntity.One<int>(SysParamConstant.OUT_TOTAL, true);
        }
        #endregion
    }
}
