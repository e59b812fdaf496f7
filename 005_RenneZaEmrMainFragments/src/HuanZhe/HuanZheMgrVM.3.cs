using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.DialogUtils;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Emr.Main.Dao;
using RenneZa.Emr.Main.Dao.Api;
using RenneZa.Emr.Main.Dao.Db;
using RenneZa.Emr.Main.DataModels;
using RenneZa.Emr.Main.Fragments;
using RenneZa.Emr.Main.Fragments.Account;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Main.Fragments.BingLi.QuXian;
using RenneZa.Emr.Main.Fragments.FileMgr;
using RenneZa.Emr.Main.Fragments.HuDui;
using RenneZa.Emr.Main.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Common.Widget;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Base.Callback;
using RenneZa.His.YiBao.Ds.Callback;
using RenneZa.His.YiJi.DataModels.Chufang;
using RenneZa.His.YiJi.Dict;
using RenneZa.His.YiJi.Dto;
using RenneZa.His.YiJi.Nursing;
using RenneZa.His.YiJi.Renew;
namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    public partial class HuanZheMgrVM : ListViewModel<object>, ILoadNodeDetail
    {

        /// <summary>
        /// 设置患者的显示的病历时间模式
        /// </summary>
        /// <param name="obj"></param>
        private void OnSettingCommand(Object obj)
        {
            CaseOpenModeSettingFgm setting = new CaseOpenModeSettingFgm();
            // Only a true dialog result saves the choice; cancelling or closing returns false or
            // null and leaves the stored open mode unchanged.
            if (new FragmentDialogWindow(setting, null).ShowDialog() == true)
            {
                // IsNormal wins over IsFloat if both are set, and any state with neither set is
                // saved as "nurse", so "nurse" is the fallback value.
                string v = setting.Model.IsNormal ? "normal" : (setting.Model.IsFloat) ? "float" : "nurse";
                HisConfiguration.SetConfig(CaseOpenModeSettingFgmVM.CASE_OPEN_MODE, v);
            }
        }

        /// <summary>
        /// 模式切换处理
        /// </summary>
        private void OnChangeCommand(Object a)
        {
            // Each call flips the search panel's visibility.
            this.IsShowSearch = !this.IsShowSearch;
        }
    }
}
