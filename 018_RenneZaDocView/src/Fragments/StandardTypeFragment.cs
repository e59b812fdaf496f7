/*
 * Builds a tree-picker dialog of standard types loaded from the API and shows it either pushed
 * onto a fragment stack or as a modal window. Show and ShowDialog both go through CreateDialog,
 * which loads the full list, turns each record into a tree node, installs a keyword filter and
 * wires the submit callback. GetName looks up a single type's name on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Controls.Component;
using RenneZa.DocView.Models;
using RenneZa.Common.Model.View;
using RenneZa.Common.Fragments;
using RenneZa.DocView.Api;
using System.Windows;
using System.Runtime.CompilerServices;

namespace RenneZa.DocView.Fragments
{
    public class StandardTypeFragment
    {
        #region 数据选择器(Fragment)

        /// <summary>
        /// Set only by the public constructor; every method reaches DictStandardApi through it.
        /// </summary>
        private WdDocViewApiFactory _api;
        [MethodImpl(MethodImplOptions.NoInlining)]
        private StandardTypeFragment()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StandardTypeFragment(WdDocViewApiFactory api)
        {
            _api = api;
        }

        public async Task Show(Fragment fragment, Action<ModalViewModel> OnReturn, string pId = "0")
        {
            TreeDialogFragment dialog = await CreateDialog(OnReturn, pId);
            fragment.FragmentStackPush(new FragmentHolder(dialog, false), -1);
        }

        public async Task ShowDialog(Action<ModalViewModel> OnReturn)
        {
            TreeDialogFragment dialog = await CreateDialog(OnReturn);
            // ShowDialog blocks until the window closes, and the selection reaches the caller only
            // through OnReturn; pId stays at its default "0".
            Window window = new FragmentDialogWindow(dialog, null);
            window.ShowDialog();
        }

        private async Task<TreeDialogFragment> CreateDialog(Action<ModalViewModel> OnReturn, string pId = "0")
        {
            List<DictStandard> standardTypes = await _api.DictStandardApi.List();
            // A null or empty list throws here before any dialog exists, so nothing is shown and
            // the exception surfaces from the awaited Show or ShowDialog.
            if (standardTypes == null || standardTypes.Count == 0)
            {
                throw new Exception("请添加标准类型!");
            }

            TreeDialogFragment dialog = new TreeDialogFragment(new StandardTypeViewModel())
            {
                Model =
                {
                    ResultMode = ResultMode.Type,
                    IsOnlyShowFilterItem = false
                }
            };
            dialog.Model.Title = "选择标准类型";

            // Each record becomes a branch node whose ID and PID come from its Id and Pid, so the
            // tree shape follows the Pid links.
            dialog.Model.SetDataList<DictStandard>(standardTypes, data => new WDTreeItem
            {
                ID = data.Id.ToString(),
                PID = data.Pid.ToString(),
                Name = data.Name,
                Type = (int)WDTreeItemType.BranchItem,
                Data = data
            }, pId);

            dialog.Model.FilterEvent = (WDTreeItem item, string keywords) =>
            {
                // Fields are read through dynamic and resolved at runtime; NameFullPath and Alias
                // fall back to empty when null, but Name does not, so "iso" matches a Name of "ISO
                // 9001".
                dynamic data = item.Data;
                string key = keywords.ToLower();
                if (((string)data.Name).ToLower().Contains(key) || (((string)data.NameFullPath) ?? string.Empty).ToLower().Contains(key) || (((string)data.Alias) ?? string.Empty).ToLower().Contains(key))
                {
                    return true;
                }

                return false;
            };

            dialog.ActionSubmited = OnReturn;
            return dialog;
        }

        public async Task<string> GetName(string standardTypeId)
        {
            DictStandard dictStandard = await _api.DictStandardApi.Get(standardTypeId);
            // Yields null when Get returns no record.
            return dictStandard?.Name;
        }
        #endregion
    }
}
