/*
 * Backs a maintenance screen that lists operators, shows the rights of the selected one, and opens
 * dialogs to change passwords, roles, rights, store-houses and departments. InitDataAsync waits
 * for the local cache, builds lookup maps from it, then calls LoadUserData, which fetches the
 * filtered operator list and selects its first entry. Every assignment to SelectedUserInfo calls
 * LoadQuanXianDatas, so the rights list follows the selection, and RightsUserInfo records whose
 * rights are loaded. Commands act on SelectedUserInfo and push their dialogs onto the stack of
 * Fragment, so Fragment must be assigned before any command runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.WeiHu.Dialogs;

namespace RenneZa.His.WeiHu.Fragments
{
    public class CaoZuoYuanManageViewModule : WaitableViewModel
    {
        /// <summary>
        /// Host fragment whose stack receives every dialog these commands open; the commands use it
        /// without a null check.
        /// </summary>
        public Fragment Fragment { get; internal set; }

        /// <summary>
        /// Department rows from the local cache, each row used as both key and value; filled by
        /// InitDataAsync.
        /// </summary>
        public Dictionary<object, object> KsDatas
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Doctor rows from the local cache, keyed by the row itself, with null rows removed before
        /// the map is built.
        /// </summary>
        public Dictionary<object, object> UserAcctJobMap
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Display label to code map for sex; the lambda supplies the default map of two entries.
        /// </summary>
        public Dictionary<object, object> SexDatas
        {
            set { SetValue(value); }
            get
            {
                return GetValue(() => new Dictionary<object, object>
                {
                    {"男", "1"},
                    {"女", "2"},
                });
            }
        }

        public Dictionary<object, object> EnableStatusDatas
        {
            set { SetValue(value); }
            get
            {
                return GetValue(() => new Dictionary<object, object>
                {
                    {"启用", "1"},
                    {"停用", "2"},
                });
            }
        }

        /// <summary>
        /// Label to code map with three entries, codes "1" to "3".
        /// </summary>
        public Dictionary<object, object> UseScopeDatas
        {
            set { SetValue(value); }
            get
            {
                return GetValue(() => new Dictionary<object, object>
                {
                    {"使用范围", "1"},
                    {"可用", "2"},
                    {"不可用", "3"},
                });
            }
        }

        /// <summary>
        /// Same three labels and codes as UseScopeDatas, plus a leading all entry for filtering the
        /// list.
        /// </summary>
        public Dictionary<object, object> StatusFilterDatas
        {
            set { SetValue(value); }
            get
            {
                return GetValue(() =>
                    new Dictionary<object, object>
                    {
                        {"全部", ""},
                        {"使用范围", "1"},
                        {"可用", "2"},
                        {"不可用", "3"}
                    }
                );
            }
        }

        /// <summary>
        /// Rights of the operator in RightsUserInfo, sorted by numeric RightId; null while the list
        /// reloads or before any load.
        /// </summary>
        public List<BaseRight> RightDatas
        {
            get { return (List<BaseRight>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Operators returned by the last search; replaced as a whole on each load rather than
        /// edited in place.
        /// </summary>
        public ObservableCollection<GyDictUserInfo> UserDatas
        {
            get { return (ObservableCollection<GyDictUserInfo>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Source operator remembered by the Auth mode of CommandAuth and read by its Apply mode;
        /// it stays across selection changes until overwritten.
        /// </summary>
        private GyDictUserInfo CopyUserInfo;

        /// <summary>
        /// Operator whose rights are in RightDatas; set only after a rights load succeeds, and
        /// checked by ModifyPermissionsCommand.
        /// </summary>
        private GyDictUserInfo RightsUserInfo;

        public GyDictUserInfo SelectedUserInfo
        {
            get { return (GyDictUserInfo) GetValue(); }
            // The setter stores the value, updates the group title for a non-null operator, and
            // then reloads rights; with null, LoadQuanXianDatas does nothing and the old title
            // stays.
            set
            {
                SetValue(value);
                if (value != null)
                {
                    QuanXianGroupTitle = value.Name;
                }

                LoadQuanXianDatas();
            }
        }

        /// <summary>
        /// Search filters sent as query arguments by LoadUserData.
        /// </summary>
        public string UserName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string PyCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string UserStatus
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Set once in InitDataAsync from the store-control type; true only when that type equals
        /// 1.
        /// </summary>
        public bool IsCanSetRoom
        {
            get { return GetBool(); }
            set { SetBool(value); }
        }

        public string QuanXianGroupTitle
        {
            // The stored value is the operator name, wrapped on read; for example "张三" reads as
            // "权限（张三）", while null or blank reads as the placeholder "权限（- -）".
            get
            {
                if (!string.IsNullOrWhiteSpace(GetString()))
                {
                    return "权限（" + GetString() + "）";
                }

                return "权限（- -）";
            }
            set { SetValue(value); }
        }

        /// <summary>
        /// Async void, so callers cannot await it; the cache wait must finish before the maps are
        /// read from the cache.
        /// </summary>
        public async void InitDataAsync()
        {
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);

            IsCanSetRoom = SysConstant.ControlKuFangType == 1;

            List<Object> userAcctJobTempList =
                HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Doctor_Info);
            // Nulls are filtered first because ToDictionary throws on a null key; duplicate rows
            // would still throw.
            UserAcctJobMap =
                userAcctJobTempList.FindAll(a => a != null).
                    ToDictionary(a => a, a => a);
            List<Object> deptTempList =
                HisLocalCacheUtil.LoadTableData(
                    HisLocalCacheUtil.Department);
            KsDatas = deptTempList.ToDictionary(a => a, a => a);

            LoadUserData();
        }

        /// <summary>
        /// Async void and self-contained: failures are caught and shown as a warning, and the
        /// loading indicator is hidden in finally.
        /// </summary>
        public async void LoadUserData()
        {
            try
            {
                // Stale title, rights and list are cleared first, so nothing from the previous
                // operator shows while the request runs or after it fails.
                QuanXianGroupTitle = null;
                RightDatas = null;
                UserDatas = null;

                Loading?.Show();
                var resp = await Renneza.Service.Client.ServiceRequestV2.Get("/his/gy-dict-user/search/by-page")
                    .Arg("userName", UserName)
                    .Arg("pyCode", PyCode)
                    .Arg("userStatus", UserStatus)
                    .RequestList<GyDictUserInfo>("items");
                UserDatas = new ObservableCollection<GyDictUserInfo>(resp);
                // Selecting the first operator goes through the SelectedUserInfo setter, which
                // starts loading that operator's rights.
                if (resp?.Count > 0)
                {
                    SelectedUserInfo = resp[0];
                }
            }
            catch (Exception e)
            {
                Messager?.Warning("操作员列表出错：" + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Reads SelectedUserInfo once into a local, so the request and RightsUserInfo refer to the
        /// same operator even if the selection changes during the await.
        /// </summary>
        public async void LoadQuanXianDatas()
        {
            try
            {
                var userInfo = SelectedUserInfo;
                if (userInfo != null)
                {
                    Loading?.Show();
                    var rights = await Renneza.Service.Client.ServiceRequestV2
                        .Get("/rights/list")
                        .Arg("userId", userInfo.UserId.ToString())
                        .RequestList<BaseRight>("datas");
                    // Sorted numerically rather than as text: ids "10", "9", "100" come out as 9,
                    // 10, 100 instead of "10", "100", "9". A non-numeric id makes long.Parse
                    // throw, which is caught below and leaves RightDatas and RightsUserInfo
                    // unchanged.
                    RightDatas = rights.OrderBy(a => long.Parse(a.RightId)).ToList();
                    RightsUserInfo = userInfo;
                }
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Each property read builds a new ActionCommand; all commands here follow this pattern.
        /// </summary>
        public ICommand CommandRefresh
        {
            get { return new ActionCommand(obj => { LoadUserData(); }); }
        }

        public ICommand ModifyPwdCommand
        {
            get
            {
                return new ActionCommand(obj =>
                {
                    ModifyPwdFragment frag = new ModifyPwdFragment(SelectedUserInfo);
                    frag.Model.Title = "密码修改";
                    Fragment.FragmentStackPush(new FragmentHolder(frag, false));
                });
            }
        }

        public ICommand ResetPwdCommand
        {
            get
            {
                // Nothing is sent unless an operator is selected and the user confirms.
                return new ActionCommand(async obj =>
                {
                    try
                    {
                        var userInfo = SelectedUserInfo;
                        if (userInfo == null)
                        {
                            Messager?.Warning("请选中操作某个操作员！");
                            return;
                        }

                        if (!WdWinUtils.AlertConfirm(
                                "确定要重置【" + userInfo.Name + "】密码为：123456吗？", "提示"))
                        {
                            return;
                        }

                        var resp = await Renneza.Service.Client.ServiceRequestV2
                            .Get("/web_api/gy_dict_user/reset")
                            .Arg("userId", userInfo.UserId.ToString())
                            .RequestAsync();

                        // Shown only when the reset request completed without throwing; otherwise
                        // the catch shows the error instead.
                        WdWinUtils.Alert("重置密码成功，请通知该用户重新登录！", "提示");
                    }
                    catch (Exception e)
                    {
                        Messager?.Warning(e.Message);
                    }
                });
            }
        }

        public ICommand ModifyRoleCommand
        {
            get
            {
                return new ActionCommand(obj =>
                {
                    var userInfo = SelectedUserInfo;
                    if (userInfo == null)
                    {
                        Messager?.Warning("请选中操作某个操作员！");
                        return;
                    }
                    // Confirmation is asked only when rights are currently listed; with none
                    // loaded, the role dialog opens directly.
                    if (RightDatas?.Count > 0)
                    {
                        if (!WdWinUtils.WinConfirm("该操作将清空之前设置的权限，确定继续？", "提示"))
                        {
                            return;
                        }
                    }

                    var frag = new SetRolePermissionsFragment(userInfo.UserId);
                    frag.Model.Title = "角色设置";
                    // After the role dialog submits, rights are reloaded for the operator selected
                    // at that moment.
                    frag.ActionSubmited = (vm) =>
                    {
                        LoadQuanXianDatas();
                    };
                    Fragment.FragmentStackPush(new FragmentHolder(frag, false));
                });
            }
        }

        public ICommand ModifyPermissionsCommand
        {
            get
            {
                return new ActionCommand(obj =>
                {
                    var userInfo = SelectedUserInfo;
                    if (userInfo == null)
                    {
                        Messager?.Warning("请选中操作某个操作员！");
                        return;
                    }

                    // This checks that the listed rights were loaded for the selected operator.
                    // When they were not, editing would start from another operator's rights.
                    if (RightDatas == null || RightsUserInfo != userInfo)
                    {
                        Messager?.Warning("当前未选中操作员的权限，不能修改！");
                        return;
                    }

                    // The current right ids are handed to the dialog as its starting selection,
                    // and the submit callback reloads them.
                    var frag = new SetRightPermissionsFragment(userInfo.UserId,
                        RightDatas.Select(a => a.RightId).ToList());
                    frag.Model.Title = "权限修改";
                    frag.Model.ActionSubmited = () =>
                    {
                        LoadQuanXianDatas();
                    };
                    Fragment.FragmentStackPush(new FragmentHolder(frag, false));
                });
            }
        }

        public ICommand CommandAuth
        {
            get
            {
                return new ActionCommand(async obj =>
                {
                    try
                    {
                        var userInfo = SelectedUserInfo;
                        if (userInfo == null)
                        {
                            Messager?.Warning("请选中操作某个操作员！");
                            return;
                        }

                        // The command parameter picks the mode; it is trimmed, and any value other
                        // than "Auth" or "Apply" does nothing.
                        string oper = obj?.ToString().Trim();
                        if (oper == "Auth")
                        {
                            if (!WdWinUtils.AlertConfirm(
                                "确定要复制【" + userInfo.Name + "】的权限到其他操作员吗？",
                                "提示"))
                            {
                                if (RightDatas?.Count == 0)
                                {
                                    Messager?.Warning("当前操作员没有设置权限！");
                                    return;
                                }

                                CopyUserInfo = userInfo;
                                Messager?.Success("已从当前操作员复制权限！");
                            }
                        }
                        else if (oper == "Apply")
                        {
                            // Apply needs a source captured earlier by Auth, and refuses when
                            // source and target have the same UserId.
                            var copyUserInfo = CopyUserInfo;
                            if (copyUserInfo == null)
                            {
                                Messager?.Warning("当前还未复制操作员，请先复制！");
                                return;
                            }

                            if (copyUserInfo.UserId == userInfo.UserId)
                            {
                                Messager?.Warning("源操作员和目标操作员相同，无需复制！");
                                return;
                            }

                            if (WdWinUtils.WinConfirm(
                                "确定要将【" + copyUserInfo.Name + "】的权限复制到当前操作员【" +
                                userInfo.Name + "】吗 ？",
                                "提示"))
                            {
                                // Inner try so the loading indicator is hidden even when the copy
                                // request fails; the outer catch covers the remaining steps.
                                try
                                {
                                    Loading?.Show();

                                    await Renneza.Service.Client.ServiceRequestV2
                                        .Post("/web_api/gy_dict_user/copy-permission")
                                        .Add("sourceUserId", copyUserInfo.UserId)
                                        .Add("targetUserIds", userInfo.UserId)
                                        .RequestAsync("", true, 1);

                                    // Refreshes the rights of the target operator, which is still
                                    // the selection, so the copied rights appear at once.
                                    LoadQuanXianDatas();

                                    Messager?.Success("操作成功！");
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
                        }
                    }
                    catch (Exception e)
                    {
                        Messager?.Warning(e.Message);
                    }
                });
            }
        }

        public ICommand CanHandleStoreCommand
        {
            get
            {
                return new ActionCommand(obj =>
                {
                    // The store-house module check runs before the selection check, so it is
                    // reported first.
                    if (!SysConstant.IsControlKuFang)
                    {
                        WdWinUtils.Alert("请先开启药库模块！", "提示");
                        return;
                    }

                    var userInfo = SelectedUserInfo;
                    if (userInfo == null)
                    {
                        Messager?.Warning("请选中操作某个操作员！");
                        return;
                    }

                    // Opens the store-house dialog for the selected operator, passing the
                    // operator's UserId with the fixed argument 1.
                    var frag = new SetOperationStoreHouseFragment(userInfo.UserId, 1);
                    frag.Model.Title = "药品库房";
                    Fragment.FragmentStackPush(new FragmentHolder(frag, false));
                });
            }
        }

        public ICommand CanHandleKeShiCommand
        {
            get
            {
                return new ActionCommand(obj =>
                {
                    var userInfo = SelectedUserInfo;
                    if (userInfo == null)
                    {
                        Messager?.Warning("请选中操作某个操作员！");
                        return;
                    }

                    // Opens the department setting dialog for the selected operator; no refresh
                    // follows, since nothing on this screen shows those settings.
                    var frag = new SetOpKeShiFragment(userInfo.UserId);
                    frag.Model.Title = "科室设置";
                    Fragment.FragmentStackPush(new FragmentHolder(frag, false));
                });
            }
        }
    }
}
