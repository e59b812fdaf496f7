/*
 * Adds two command handlers to the patient manager view model: one asks the user how case records
 * open and saves that choice to configuration, the other flips IsShowSearch.
 */
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Emr.Main.Dao;
using RenneZa.Emr.Main.Fragments;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.YiBao;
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
            // The choice is saved only when the dialog returns true; a false or null result leaves
            // the stored mode as it was.
            if (new FragmentDialogWindow(setting, null).ShowDialog() == true)
            {
                // IsNormal is checked before IsFloat, and if both are false the stored value is
                // "nurse".
                string v = setting.Model.IsNormal ? "normal" : (setting.Model.IsFloat) ? "float" : "nurse";
                HisConfiguration.SetConfig(CaseOpenModeSettingFgmVM.CASE_OPEN_MODE, v);
            }
        }

        /// <summary>
        /// 模式切换处理
        /// </summary>
        private void OnChangeCommand(Object a)
        {
            // Each call inverts the flag, so two calls restore it.
            this.IsShowSearch = !this.IsShowSearch;
        }
    }
}
