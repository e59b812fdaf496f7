/*
 * Edits which roles one user holds. Loading fetches every role and the user's current roles, marks
 * the current ones as selected and remembers their IDs in OldIds. Filtering rebuilds the visible
 * list and selects its first role, and that selection triggers a load of the role's permissions
 * for display only. Saving compares the selected roles in OriDatas with OldIds and posts the new
 * set only when they differ. UserId must be assigned before InitData, because the load queries by
 * it.
 */
using System;
using RenneZa.His.Models.Db;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Common.Util;
using Renneza.Service.Client;
using System.Collections.Generic;
using RenneZa.His.Models.View;
using System.Collections.ObjectModel;
using System.Linq;
using RenneZa.Common.Command;
using System.Windows.Input;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// 设置角色权限 模态框ViewModel
    /// </summary>
    public class SetRolePermissionsModal : ModalViewModel
    {
        //全部角色数据
        private List<BaseRoleExt> _oriDatas = new List<BaseRoleExt>();
        /// <summary>
        /// Holds the full unfiltered role list. RoleDatas is built from the same instances, so
        /// checkbox changes made in the visible list are seen here at save time.
        /// </summary>
        public List<BaseRoleExt> OriDatas
        {
            get { return _oriDatas; }
            set { _oriDatas = value; }
        }

        private long _userId;
        /// <summary>
        /// 用户ID
        /// </summary>
		internal long UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        //用户已被分配的角色ID
        private readonly List<long> OldIds = new List<long>();

        /// <summary>
        /// 绑定角色的使用范围测试数据集
        /// </summary>
        public Dictionary<Object, Object> ShiYongFanWeiDataSet
        {
            // The factory builds a fixed three-entry set of scope codes and their labels.
            get { return GetValue<Dictionary<Object, Object>>(() => { return new Dictionary<Object, Object>(){{"1","全院通用"},{"2","所有科室"},{"3","个人使用范围"}}; }); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 按钮是否允许点击
        /// </summary>
        public bool BtnIsEnable
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 角色列表(左侧)
        /// </summary>
        public ObservableCollection<BaseRoleExt> RoleDatas
        {
            get { return (ObservableCollection<BaseRoleExt>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 当前选择的角色
        /// </summary>
        public BaseRoleExt RoleSelItem
        {
            get { return (BaseRoleExt)GetValue(); }
            set
            {
                SetValue(value);
                // Every assignment, including the one made by FilterDatas, starts a new
                // asynchronous permission load for the chosen role.
                LoadPermissionDataAsync();
            }
        }

        /// <summary>
        /// 检索关键字
        /// </summary>
        public string SearchKeywords
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // Each change of the keyword re-filters the list straight away.
                FilterDatas();
            }
        }

        /// <summary>
        /// 权限列表
        /// </summary>
        public ObservableCollection<Object> PermissionDatas
        {
            get { return (ObservableCollection<Object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            LoadRoleData();
        }

        /// <summary>
        /// 加载角色数据
        /// </summary>
        private async void LoadRoleData()
        {
            try
            {
                // The buttons stay disabled until both requests succeed. On an exception they
                // remain disabled, because the re-enable line is never reached.
                BtnIsEnable = false;
                Loading?.Show();
                //绑定角色列表
                var allRoles = await ServiceRequestV2.Get("Roles").RequestList<BaseRoleExt>("BaseRole");
			    //获取用户的所属角色
                OldIds.Clear();//加载角色数据前先清空用户角色的ID集合
                var userRoleList = await ServiceRequestV2.Get("UserRoles/GetAllRolesByUserId").Arg("UserId", UserId.ToString()).RequestList<BaseRole>("BaseRole");
                foreach (var role in allRoles)
                {
                    // The pinyin code is stored in lower case so that FilterDatas can match it
                    // against a lower-cased keyword.
                    role.PyCode = RenneZa.Common.Util.PyWbCode.getPyCode(role.RoleName).ToLower();//重新计算拼音码(兼容未计算拼音码的问题)
                    //验证是否属于用户的所属角色
                    if (userRoleList.FirstOrDefault(a=>a.RoleId==role.RoleId)==null)
                    {
                        role.IsSelected = false;//当前角色没选中
                    }
                    else {
                        OldIds.Add(role.RoleId);//写入用户已被分配的角色ID
                        role.IsSelected = true;//权限已经勾上描绘
                    } 
                }
                OriDatas = allRoles;//保存全部原始数据
                BtnIsEnable = true;
                // Reapplies whatever keyword is already entered to the freshly loaded data.
                FilterDatas();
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

        //过滤角色
        private void FilterDatas()
        {
            if (OriDatas == null) return;
            // The keyword is lower-cased and matched against both the pinyin code and the role
            // name as a substring. For example, "zy" matches a role whose PyCode contains "zy".
            var key = SearchKeywords?.ToLower();
            var condition = OriDatas;
            if (!string.IsNullOrEmpty(key))
            {
                condition = OriDatas.FindAll(a => a.PyCode.Contains(key) || a.RoleName.Contains(key));
            }
            RoleDatas = new ObservableCollection<BaseRoleExt>(condition);
            // When nothing matches, RoleSelItem and PermissionDatas keep their previous values.
            if (condition.Count > 0) RoleSelItem = condition?[0];
        }

        //更改行选中状态
        private void ChangeRowSlected(bool isSelect)
        {
            // Only the rows currently visible after filtering are changed. Hidden roles keep their
            // flags, and those flags still count at save time because save reads OriDatas.
            if (RoleDatas == null) return;
            //这里判断当前角色联动主要针对应不应该保存,角色发生了更改,联动主要目的是可以知道角色那行记录现在是否需要保存
            RoleDatas.ToList().ForEach(item =>
            {
                item.IsSelected = isSelect;
            });
        }

        /// <summary>
        /// 加载角色分配的权限数据
        /// </summary>
        private async void LoadPermissionDataAsync()
        {
            try
            {
                var role = RoleSelItem; 
                if (role != null)
                {
                    Loading?.Show();
                    // Permissions are ordered by Ident parsed as a long, so the order is numeric:
                    // 9 comes before 10. An Ident that is not numeric throws, and the exception is
                    // reported as a warning.
                    var list = await ServiceRequestV2.Get("Permissions/GetPermissionsByRoleID").Arg("id", role.RoleId.ToString()).RequestList();
                    PermissionDatas = new ObservableCollection<object>(
                        list.OrderBy((dynamic a) => long.Parse(a.Ident.ToString())).ToList()
                    );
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

        #region 命令 


        public ICommand CommandRefresh
        {
            get
            {
                // Clears both lists before reloading so that stale rows are not shown while the
                // requests run.
                return new ActionCommand((pbj) =>
                {
                    RoleDatas = null;
                    PermissionDatas = null;
                    LoadRoleData();
                }, 500);
            }
        }
        public ICommand CommandAllCancel
        {
            get
            {
                return new ActionCommand((obj) =>
                {
                    ChangeRowSlected(false);
                }, 500);
            }
        }
        public ICommand CommandAllSelect
        {
            get
            {
                return new ActionCommand((obj) =>
                {
                    ChangeRowSlected(true);
                }, 500);
            }
        }

        /// <summary>
        /// 保存配置的权限关系
        /// </summary>
        public ICommand CommandSave
        {
            get
            {
                return new ActionCommand(async (obj) =>
                {
                    try
                    {
                        
                       
                         // Reads from OriDatas rather than RoleDatas, so selections hidden by the
                         // current filter are included.
                         var SelecItems = OriDatas.FindAll(a => a.IsSelected == true).Select(a => new { a.RoleId });
                        //判断是否真的产生了用户角色的改变
                        var isUpdate = false;
                        //本次是否更改了用户角色
                        if (SelecItems.Count() != OldIds.Count) isUpdate = true;
                        else
                        {
                            foreach (var item in SelecItems)
                            {
                                if (!OldIds.Contains(item.RoleId))
                                {
                                    isUpdate = true;
                                    break;
                                }
                            }
                        }
                        //判断是否真正发生了角色改变,如果没发生直接显示保存成功
                        if (isUpdate==false)
                        {
                            // Nothing is sent when the selection is unchanged, and the dialog
                            // stays open.
                            Messager?.Info("保存成功");
                            return;
                        }
                        //真正的权限分配数据
                        var roleIds = new List<long>();
                        foreach (var item in SelecItems)
                        {
                            roleIds.Add(item.RoleId);
                        }
                        // The complete selected set is sent, and it may be empty if every role was
                        // cleared. The isUpdate value sent is whether the user held any roles
                        // before, not the local change flag.
                        await ServiceRequestV2.Post("Users/SettingRoles").Json().Add("roleIds", roleIds).Add("isUpdate", OldIds.Count>0).Add("UserId", UserId).RequestAsync();
                        Messager?.Success("保存成功");
                        //成功后提示关闭模态框
                        Fragment.ParentFragment?.FragmentClose(Fragment);   
                    }
                    catch (Exception ex)
                    {
                        // Errors are shown through the dialog's own message properties, not
                        // through Messager, so the dialog stays open for another attempt.
                        Message = "操作失败：" + ex.Message;
                        MessageLevel = IconType.Error;
                    }
                }, 500);
            }
        }

        #endregion

        /// <summary>
        /// Set by the code that creates the dialog. Save uses it to ask the parent to close this
        /// dialog.
        /// </summary>
        public DialogFragmentModal Fragment { get; internal set; }
    }
}
