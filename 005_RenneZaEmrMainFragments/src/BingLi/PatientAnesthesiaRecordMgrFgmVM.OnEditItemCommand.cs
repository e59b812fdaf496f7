/*
 * Command handlers for the anesthesia record view model: they remove the selected YongYao entry,
 * rebuild the ShuZhong section, and add, manage or rename hand-added entries. Input-driven
 * handlers push a panel onto the fragment stack and do their work in its ActionSubmited callback.
 * Several handlers share DataInfo.ShouZhongAddedColumns, cast to HashSet<string>, as the set of
 * hand-added entry names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Newtonsoft.Json;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Controls.Component;
using RenneZa.Emr.Models;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientAnesthesiaRecordMgrFgmVM : HuLiBaseFragment
    {
        #region Commands

        private void OnDeleteYongYaoCommand(object obj)
        {
            if (SelectedYongYao == null)
            {
                ShowErrorMsg("无选中项目", IconType.Warning);
                return;
            }

            // Anything other than Yes leaves the list untouched.
            if (WdWinUtils.AskYesNo("是否要删除当前选中项目?", "提示") != MessageBoxResult.Yes)
                return;

            YongYaoList.Remove(SelectedYongYao);
            // Assigns a new list holding the remaining items, so YongYaoList refers to a different
            // instance after the removal.
            YongYaoList = new List<object>(YongYaoList);
        }

        private void OnBuildShuZhongCommand(object obj)
        {
            BuildShuZhong();
        }

        private void OnAddItemCommand(object obj)
        {
            // The panel starts empty; submitted text reaches AddCustomColumn only after the user
            // confirms it.
            var panel = new TextInputPanel("请输入输入", "请输入手术名称", "");
            panel.ActionSubmited += AddCustomColumn;
            Fragment.FragmentStackPush(new FragmentHolder(panel));
        }

        private void OnItemMgrCommand(object obj)
        {
            // Checked first because the handler reads ShouZhongAddedColumns from DataInfo.
            if (DataInfo == null)
            {
                ShowErrorMsg("病历类型错误", IconType.Warning);
                return;
            }
            // The manager lists the entries added by hand; those deleted there leave the record on submit.
            var added = (HashSet<string>)DataInfo.ShouZhongAddedColumns;
            var fgm = new AnesthesiaItemMgrFgm();
            fgm.Model.Init(added);
            fgm.ActionSubmited += vm =>
            {
                // Edits DataInfo's set in place: if added holds {A, B} and the manager keeps only
                // A, the set becomes {A} before the rebuild.
                added.IntersectWith(fgm.Model.Items.Select(i => (string)((IDictionary<string, object>)i)["item"]));
                BuildShuZhong();
            };
            Fragment.FragmentStackPush(new FragmentHolder(fgm));
        }

        private void OnEditItemCommand(object obj)
        {
            if (SelectedShuZhong == null)
            {
                ShowErrorMsg("无选中项目", IconType.Warning);
                return;
            }

            // Only entries added by hand can be renamed (a row's FstrDataTime is its entry's name);
            // any other row is a category.
            if (!((HashSet<string>)DataInfo.ShouZhongAddedColumns).Contains((string)SelectedShuZhong.FstrDataTime))
            {
                ShowErrorMsg("分类不能修改!", IconType.Warning);
                return;
            }

            // The old name is captured now so the callback can pass both the old and the new name.
            string old = SelectedShuZhong.FstrDataTime;
            var panel = new TextInputPanel("请输入输入", "请输入手术名称", old);
            panel.ActionSubmited += x => RenameShuZhong(old, x);
            Fragment.FragmentStackPush(new FragmentHolder(panel));
        }

        #endregion
    }

}
