/*
 * Backs a screen that lists roles fetched from the service and, for the selected role, its
 * permissions sorted by RightId. InitData fills the scope labels and starts the role load; loading
 * roles selects the first one, and that assignment starts the permission load through the RoleItem
 * setter. The add and edit commands push dialogs onto the owning Fragment's stack, so Fragment
 * must be set before they run. Dialog callbacks either patch RoleDatas in place or reload the
 * permissions of the current role.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using RenneZa.His.Common;
using System.Dynamic;
using RenneZa.Common.Command;
using System.Windows.Controls;
using System.Windows.Documents;
using RenneZa.His.WeiHu.Dialogs;
using Renneza.Service.Client;
using Newtonsoft.Json;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Common.Model;
using Renneza.Service.Client.Data;
using SqlSugar;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Fragments
{
    public class JueSeQuanXianChaKanViewModel : ListViewModel<ExpandoObject>
    {
        public Fragment Fragment { get; set; }
        /// <summary>
        /// 适用范围
        /// </summary>
        public Dictionary<object, object> ShiYongFanWeiDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public ObservableCollection<BaseRole> RoleDatas
        {
            get { return (ObservableCollection<BaseRole>)GetValue(); }
            set { SetValue(value); }
        }
        public BaseRole RoleItem
        {
            get { return (BaseRole)GetValue(); }
            // A non-null role starts a permission load that is not awaited. Setting null skips the
            // load and leaves PermissionDatas as it was. In both cases CanHandleRole follows
            // whether a role is selected.
            set
            {
                SetValue(value);
                //加载当前角色的权限
                if (value != null)
                {
                    LoadPermissionDataAsync();
                }
                CanHandleRole = value != null;
            }
        }
        public ObservableCollection<object> PermissionDatas
        {
            get { return (ObservableCollection<object>)GetValue(); }
            set { SetValue(value); }
        }
        public bool CanHandleRole
        {
            get { return GetBool(false); }
            set { SetValue(value); }
        }

        #region 方法
        public void InitData()
        {
            // Keys are the strings "0" to "2", not numbers, each mapped to a display label.
            ShiYongFanWeiDatas = new Dictionary<object, object>
            {
                {"0", "全部人员" },{"1" ,"本科室人员" },{"2", "本人"}
            };
            LoadRoleData();
        }
        /// <summary>
        /// async void, so the caller cannot await it. Every failure is caught here and shown as an
        /// alert, and the finally block hides Loading on every path.
        /// </summary>
        private async void LoadRoleData()
        {
            try
            {
                Loading?.Show();                
                var list = await ServiceRequestV2.Get("queryRole").RequestList<BaseRole>("rows");
                if (list == null || list.Count == 0)
                {
                    WdWinUtils.Alert(Messager, "加载角色列表为空", IconType.Error, "info");
                    return;
                }
                RoleDatas = new ObservableCollection<BaseRole>(list);
                if (list.Count > 0)
                {
                    // Selecting the first role triggers LoadPermissionDataAsync through the
                    // RoleItem setter.
                    RoleItem = list?[0];
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, "错误：" + ex.Message, IconType.Error, "info");
            }
            finally { Loading?.Hide(); }
        }
        private async void LoadPermissionDataAsync()
        {
            try
            {
                // The role is captured before the await so the check after the request can drop a
                // stale reply. Example: select A, then B before A's reply arrives; when A's reply
                // lands, role is A but RoleItem is B, so the method returns without touching
                // PermissionDatas.
                BaseRole role = RoleItem;
                if (role == null) return;
                Loading?.Show();
                var list = await ServiceRequestV2.Get("queryRolePermissions").Arg("roleId", role.RoleId.ToString()).RequestList();
                if (role != RoleItem) return;
                if (list == null || list.Count == 0)
                {
                    WdWinUtils.Alert(Messager, "魔法操作，加载权限列表为空", IconType.Warning, "info");
                    PermissionDatas = new ObservableCollection<object>();
                    return;
                }
                // RightId is parsed as a long, so "9" sorts before "10", unlike plain string
                // order. A non-numeric RightId throws and ends in the error alert below.
                PermissionDatas = new ObservableCollection<object>(list.OrderBy(a => long.Parse(((dynamic)a).RightId)).ToList());
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, "错误：" + ex.Message, IconType.Error, "info");
            }
            finally { Loading?.Hide(); }
        }        
        /// <summary>
        /// 角色权限角色更新
        /// </summary>
        /// <param name="baseRole">为空时添加角色</param>
        private void CommonEditAndAddRole(BaseRole baseRole = null)
        {
            // isAdd is captured by the submit callback, which decides between append and replace.
            bool isAdd = baseRole == null;
            
            var dialog = new AddOrModifyJueSeFragment(baseRole);
            dialog.Model.Title = isAdd ? "添加角色" : "修改角色";
            dialog.SubmitedAction = row =>
            {
                var datas = RoleDatas ?? (RoleDatas = new ObservableCollection<BaseRole>());
                if (isAdd)
                {
                    datas.Add(row);
                }
                else
                {
                    // Replaces the entry at the selected role's position. This requires RoleItem
                    // to still be in the collection when the dialog submits.
                    var idx = datas.IndexOf(RoleItem);
                    datas[idx] = row;
                }
                WdWinUtils.Alert(Messager, isAdd ? "添加成功" : "修改成功", IconType.Info, "info");
            };
            Fragment.FragmentStackPush(new FragmentHolder(dialog) { });
        }
        #endregion
        #region 命令
        /// <summary>
        /// Each read of a command property builds a new ActionCommand. Refresh clears both lists
        /// before reloading, so stale rows are not shown during the load.
        /// </summary>
        public ICommand CommandRoleRefresh => new ActionCommand(obj =>
        {
            RoleDatas = null;
            PermissionDatas = null;
            LoadRoleData();
        });
        /// <summary>
        /// 角色添加
        /// </summary>
        public ICommand CommandRoleAdd => new ActionCommand(obj =>
        {
            CommonEditAndAddRole();
        });
        public ICommand CommandRoleEdit => new ActionCommand(obj =>
        {
            // The dialog receives the result of TransExp.Trans rather than RoleItem itself. The
            // non-null argument puts the shared helper into edit mode.
            BaseRole row = TransExp<BaseRole, BaseRole>.Trans(RoleItem);
            CommonEditAndAddRole(row);
        });
        /// <summary>
        /// 角色权限添加
        /// </summary>
        public ICommand CommandRolePermissionAdd => new ActionCommand(obj =>
        {
            // Blocks the dialog when permissions were never loaded or the first row belongs to
            // another role. An empty list passes.
            if (PermissionDatas == null || (PermissionDatas.Count > 0 && ((dynamic)PermissionDatas[0]).RoleId != RoleItem.RoleId))
            {
                WdWinUtils.Alert(Messager, "视图未同步，请点击刷新", IconType.Error, "info");
                return;
            }
            // Hands the dialog the RightIds already shown for this role, as strings.
            var added = PermissionDatas.ToList().Select(a => new { RightId = ((dynamic)a).RightId });
            List<string> rights = new List<string>();
            foreach (var item in added)
            {
                rights.Add(item.RightId);
            }
            var dlg = new AddJueSeQuanXianFragment(RoleItem, rights);
            dlg.Model.Title = "添加权限";
            dlg.ActionSubmited = (vm) =>
            {
                WdWinUtils.Alert(Messager, "保存成功", IconType.Info, "info");
                // After a save the list is fetched again, not patched locally.
                LoadPermissionDataAsync();
            };
            Fragment.FragmentStackPush(new FragmentHolder(dlg) { });
        });
        /// <summary>
        /// 权限管理
        /// </summary>
        public ICommand CommandPermissionManage => new ActionCommand(obj =>
        {
            // Unlike the dialogs, management opens as a tab instead of on the fragment stack.
            Fragment.FragmentPushTab(new QuanXianManageFragment(), "权限管理");
        });
        #endregion
    }
}
