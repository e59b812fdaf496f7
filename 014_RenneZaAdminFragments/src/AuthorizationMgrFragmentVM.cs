/*
 * Backs an admin screen for hospital authorization records: it loads every row the server returns
 * into a private cache, filters that cache by hospital name into the bound list, and acts on the
 * selected row. Init must run first, since it binds each [Command] property to the handler named
 * in its attribute and then starts the first load. After a successful write, the handler calls
 * LoadData again, so the cache and the visible list are rebuilt from the server rather than
 * patched locally. Add, edit and term-input dialogs are pushed onto the stack of Fragment, so
 * Fragment must be set before those commands run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Admin.Fragments.Authorization;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Common.Annotation.Command;
using RenneZa.Common.Annotation.Data;
using RenneZa.Common.Annotation.Method;
using RenneZa.Common.Extension;
using RenneZa.Controls.Component;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;


namespace RenneZa.Admin.Fragments
{
    /// <summary>
    /// 授权服务器-授权管理
    /// </summary>
    public class AuthorizationMgrFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Unfiltered rows from the last successful load. FilterDatas reads it, and AuthList ends
        /// up as either this same list or a subset of it.
        /// </summary>
        private List<GyHospAuthorization> DbAuthList;
        private Fragment _fragment;

        /// <summary>
        /// 管理命令
        /// </summary>
        [Command(nameof(OnAdminCommand))]
        public ICommand AdminCommand
        {
            // Filled when Init calls CommandAttribute.Bind; the attribute names the handler method
            // that runs for this command.
            get { return (ICommand) GetValue();}
            set { SetValue(value);}
        }

        /// <summary>
        /// 增加
        /// </summary>
        [Command(nameof(OnAddCommand))]
        public ICommand AddCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 编辑
        /// </summary>
        [Command(nameof(OnEditCommand))]
        public ICommand EditCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 删除
        /// </summary>
        [Command(nameof(OnDeleteCommand))]
        public ICommand DeleteCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 复制
        /// </summary>
        [Command(nameof(OnCopyCodeCommand))]
        public ICommand CopyCodeCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 搜索框选项
        /// </summary>
        [Data(RefreshPropertyNotifyName = nameof(FilterKey))]
        public string FilterKey
        {
            get { return GetString(); }
            set
            {
                // Setting the key re-filters the cached rows at once, so the list narrows as the
                // user types, without a server call.
                SetValue(value);
                FilterDatas();
            }
        }

        /// <summary>
        /// 机构列表
        /// </summary>
        [Data(RefreshPropertyNotifyName = nameof(AuthList), SetMethod = SetControlValueAction.SET_COLLECTION)]
        public List<GyHospAuthorization> AuthList
        {
            get { return (List<GyHospAuthorization>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选中机构
        /// </summary>
        [Data(RefreshPropertyNotifyName = nameof(Auth))]
        public GyHospAuthorization Auth
        {
            // The selected row. Edit, delete, copy and admin types 1 to 4 all read it, and each
            // checks for null before acting.
            get { return (GyHospAuthorization)GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 是否是程序员
        /// </summary>
        [Data(RefreshPropertyNotifyName = nameof(IsAdmin))]
        public bool IsAdmin
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 当前面板
        /// </summary>
        public Fragment Fragment
        {
            get
            {
                return _fragment;
            }

            set
            {
                _fragment = value;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Commands are bound before loading starts. LoadData is async void, so Init returns
            // before any data arrives.
            CommandAttribute.Bind(this);
            LoadData();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public async void LoadData()
        {
            try
            {
                //加载机构数据
                var json = await GyHospAuthorizationApi.List(new Dictionary<string, object>(), 99999, 0);
                DbAuthList = json.DataList;
                // Re-filtering after replacing the cache keeps the current FilterKey in effect
                // across reloads.
                FilterDatas();
            }
            catch (Exception e)
            {
                // A failed load is only reported. DbAuthList and AuthList keep their previous
                // contents.
                ShowErrorMsg("加载机构失败：" + e.Message);
            }

        }

        /// <summary>
        /// 数据过滤
        /// </summary>
        private void FilterDatas()
        {
            List<GyHospAuthorization> list = this.DbAuthList;
            // With no cached rows the method returns without touching AuthList, so the list keeps
            // whatever it showed before.
            if(list == null || list.Count == 0)
            {
                return;
            }

            // A null key becomes empty and surrounding spaces are trimmed, so "  abc " filters on
            // "abc" and a blank key shows every row.
            string key = FilterKey?.Trim() ?? "";
            if (string.IsNullOrEmpty(key))
            {
                AuthList = list;
                return;
            }

            // FindAll returns a new list of rows whose HospName contains the key as a
            // case-sensitive substring.
            AuthList = list.FindAll(a => a.HospName.Contains(key));
        }

        /// <summary>
        /// 刷新按钮点击事件
        /// </summary>
        /// <param name="parameter"></param>
        public override void OnCommandRefresh(object parameter)
        {
            // Reloads from the server; the search key is kept and re-applied by FilterDatas.
            LoadData();
        }

        /// <summary>
        /// 删除机构回调事件
        /// </summary>
        /// <param name="obj">机构代码</param>
        [Method]
        private async void OnDeleteCommand(object obj)
        {
            if (Auth == null)
            {
                ShowErrorMsg("未选中机构！");
                return;
            }

            // Only an explicit Yes continues; any other answer cancels the delete.
            if (WdWinUtils.AskYesNo("确定删除该机构？", "取消") != MessageBoxResult.Yes)
                return;
            try
            {
                // The row is deleted by its HospCode, not by its Id.
                await GyHospAuthorizationAutoApi.Delete(Auth.HospCode);
                LoadData();
            }
            catch (Exception e)
            {
                ShowErrorMsg("删除机构失败：" + e.Message);
            }
        }

        /// <summary>
        /// 编辑机构回调事件
        /// </summary>
        /// <param name="obj">机构代码</param>
        [Method]
        private void OnEditCommand(object obj)
        {
            if(Auth == null)
            {
                ShowErrorMsg("未选中机构！");
                return;
            }

            // The dialog is pre-filled from the selected row. HospName and HospCode are copied in,
            // but the update below takes HospCode from Auth and sends no HospName, so edits to
            // either are not saved.
            var panel = new EditAuthFragment();
            panel.Model.HospName = Auth.HospName;
            panel.Model.HospCode = Auth.HospCode;
            panel.Model.IsAuthEnable = Auth.IsauthEnable;
            panel.Model.EndDate = Auth.EndDate;
            panel.Model.IsLockLogin = Auth.Islocklogin;
            panel.Model.LoginAuthCode = Auth.LoginauthCode;
            panel.Model.IsShowMessage = Auth.IsShowMessage;
            panel.Model.ShowInterval = Auth.ShowInterval;
            panel.Model.BeforeDays = Auth.BeforeDays;
            panel.Model.ShowMessage = Auth.ShowMessage;
            panel.Model.DipAuthCode = Auth.DipAuthCode;
            // Runs when the dialog is submitted and reads Auth at that moment. The row selected at
            // submit time therefore supplies Id and HospCode.
            panel.ActionSubmited += async (vm) => 
            {
                var model = (EditAuthFragmentVM)vm;
                try
                {
                    // EndDate.Value throws if the dialog left the date empty. That exception is
                    // raised inside the try and shown as an edit failure.
                    await GyHospAuthorizationAutoApi.Update(new GyHospAuthorization
                    {
                        Id = Auth.Id,
                        IsauthEnable = model.IsAuthEnable,
                        EndDate = model.EndDate.Value,
                        Islocklogin = model.IsLockLogin,
                        LoginauthCode = model.LoginAuthCode,
                        IsShowMessage = model.IsShowMessage,
                        ShowInterval = model.ShowInterval,
                        BeforeDays = model.BeforeDays,
                        ShowMessage = model.ShowMessage,
                        DipAuthCode = model.DipAuthCode,
                        UserId = RenneZa.His.Common.His.his.UserId.ToString(),
                        UserName = RenneZa.His.Common.His.his.UserName,
                        UpdateDate = DateTime.Now,
                        HospCode = Auth.HospCode
                    });
                    LoadData();
                }
                catch (Exception e)
                {
                    ShowErrorMsg("编辑机构失败：" + e.Message);
                }
            };

            // Pushed as a stacked panel over this screen; the submit handler above does the
            // saving.
            this.Fragment.FragmentStackPush(new FragmentHolder(panel, false));
        }

        /// <summary>
        /// 新增机构回调事件
        /// </summary>
        /// <param name="obj">机构代码</param>
        [Method]
        private void OnAddCommand(object obj)
        {
            var panel = new EditAuthFragment();
            panel.Title = "新增机构";
            panel.ActionSubmited += async (vm) =>
            {
                var model = (EditAuthFragmentVM)vm;
                // The duplicate check looks only at rows currently in AuthList, which is the
                // filtered view, and compares HospCode exactly.
                if(AuthList?.Find(h => model.HospCode.Equals(h.HospCode)) != null)
                {
                    WdWinUtils.Alert("机构代码已存在！", "确定");
                    return;
                }
                try
                {
                    // The record Id is generated on the client as a new GUID string.
                    await GyHospAuthorizationAutoApi.Insert(new GyHospAuthorization
                    {
                        Id = Guid.NewGuid().ToString(),
                        HospCode = model.HospCode,
                        HospName = model.HospName,
                        IsauthEnable = model.IsAuthEnable,
                        EndDate = model.EndDate.Value,
                        Islocklogin = model.IsLockLogin,
                        LoginauthCode = model.LoginAuthCode,
                        IsShowMessage = model.IsShowMessage,
                        ShowInterval = model.ShowInterval,
                        BeforeDays = model.BeforeDays,
                        ShowMessage = model.ShowMessage,
                        DipAuthCode = model.DipAuthCode,
                        UserId = RenneZa.His.Common.His.his.UserId.ToString(),
                        UserName = RenneZa.His.Common.His.his.UserName,
                        UpdateDate = DateTime.Now
                    });
                    LoadData();
                }
                catch (Exception e)
                {
                    ShowErrorMsg("新增机构失败：" + e.Message);
                }
            };

            this.Fragment.FragmentStackPush(new FragmentHolder(panel, false));
        }

        /// <summary>
        /// 管理命令
        /// </summary>
        /// <param name="obj"></param>
        [Method]
        private async void OnAdminCommand(object obj)
        {
            // The command parameter is parsed as an integer. Type 0 opens the hospital info tab
            // and needs no selection; 1 and 4 run charge operations; any other value opens the
            // input panel.
            int type = int.Parse(obj.ToString());
            if(type == 0)
            {
                HospitalInfoFragment panel = new HospitalInfoFragment();
                this.Fragment.FragmentPushTab(panel);
                return;
            }

            GyHospAuthorization h = this.Auth;
            if (h == null)
                return;

            var hospitalCode = h.HospCode;

            if ((type == 1 || type == 4))
            {
                if (!WdWinUtils.WinConfirm("确定本次操作？", "确定"))
                    return;

                //已收费、已结费 重置
                await GyHospAuthorizationApi.HospitalCharged(hospitalCode, type == 1 ? AUTH_CHARGE_TYPE.Type_1 : AUTH_CHARGE_TYPE.Type_3, "");
                WdWinUtils.Alert(Messager, "操作成功！", IconType.Success, "确定");
            }
            else
            {
                var action = type == 2 ? "重设使用期限" : "重设有效期限";
                var tip = type == 2 ? "如：30" : "如：2020-12-30";
                // hospitalCode and type are captured here, so changing the selection while the
                // panel is open does not change what SaveValue acts on.
                var panel = new TextInputPanel(action, tip, "") { Task = (val) => SaveValue(hospitalCode, type, val) };
                this.Fragment.FragmentStackPush(new FragmentHolder(panel, false));
            }
        }

        private async Task SaveValue(string hospitalCode, int type, string val)
        {
            if(type == 2)
            {
                int count = 0;
                // Zero is accepted; negative or non-numeric text throws. For example, "30" asks to
                // add 30 days, while "-5" or "abc" is rejected with the message.
                if (!int.TryParse(val, out count) || count < 0)
                    throw new Exception("请输入正整数！ ");

                if (!WdWinUtils.WinConfirm(string.Format("确定增加 {0} 天使用期限？", count), "确定"))
                    return;

                // Extends the usage term by count days for the captured hospital code.
                await GyHospAuthorizationApi.HospitalExpandDay(hospitalCode, count);
                WdWinUtils.Alert(Messager, "操作成功！", IconType.Success, "确定");
            }
            else
            {
                // Any type other than 2 reaches this branch and parses the text as a short-format
                // date.
                DateTime endDate = DateTimeUtil.ConvertToDateTime(val, DateTimeUtil.DateFormatShort);
                // The date must fall in the current calendar year. A date in any other year
                // throws, while an earlier date in this year still passes.
                if(endDate.Year < DateTime.Now.Year || endDate.Year > DateTime.Now.Year)
                    throw new Exception("有效日期不符合规则！ ");

                if (!WdWinUtils.WinConfirm("确定将有效日期更改为 " + val + "？", "确定"))
                    return;
                // The date goes through DateTimeToEnd and is converted to a long timestamp. It is
                // sent as the third argument of HospitalCharged with Type_1, the same call that
                // type 1 makes with an empty string.
                var tstamp = DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DateTimeToEnd(endDate));
                await GyHospAuthorizationApi.HospitalCharged(hospitalCode, AUTH_CHARGE_TYPE.Type_1, tstamp.ToString());
                WdWinUtils.Alert(Messager, "操作成功！", IconType.Success, "确定");
            }
        }

        [Method]
        private void OnCopyCodeCommand(object o)
        {
            if( Auth != null)
            {
                // A parameter equal to "授权码" copies DipAuthCode; any other parameter copies
                // LoginauthCode. Both confirmation messages use the same label.
                if(object.Equals("授权码", o))
                {
                    Clipboard.SetText(this.Auth.DipAuthCode);
                    this.ShowMessage("授权码 " + Auth.DipAuthCode + " 已经拷贝至粘贴板！", IconType.Success);
                }
                else
                {
                    Clipboard.SetText(this.Auth.LoginauthCode);
                    this.ShowMessage("授权码 " + Auth.LoginauthCode + " 已经拷贝至粘贴板！", IconType.Success);
                }
            }
        }
    }
}
