/*
 * Lets the user pick one special element macro from a list in a modal dialog. The fragment's
 * constructor sets the module ids on its view model and starts LoadData, which fetches the macros
 * through the API and replaces MacroDeItems. SearchCommand runs OnSearch, which filters the
 * collection's default view with Filter. Validate then needs a selected item before the dialog can
 * accept.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Fragments
{
    public class MacroDataElementListVM : RenneZa.DocView.ViewModels.DocViewBaseViewModel
    {
        private ICommand searchCommand;

        /// <summary>
        /// 得到所有的特殊元素宏
        /// </summary>
        public ObservableCollection<DictDeMacro> MacroDeItems
        {
            get => (ObservableCollection<DictDeMacro>)GetValue(nameof(MacroDeItems));
            set
            {
                SetValue(value, nameof(MacroDeItems));
            }
        }

        public DictDeMacro SelectedMacroDeItem
        {
            get => (DictDeMacro)GetValue(nameof(SelectedMacroDeItem));
            set
            {
                SetValue(value, nameof(SelectedMacroDeItem));
            }
        }

        public string Keywords
        {
            get => GetString(nameof(Keywords));
            set
            {
                SetValue(value, nameof(Keywords));
            }
        }

        public ICommand SearchCommand
        {
            get => searchCommand;
            set
            {
                searchCommand = value;
            }
        }

        public MacroDataElementListVM()
        {
            base.Title = "特殊元素宏";
            SelectedMacroDeItem = null;
            Keywords = "";
            SearchCommand = new ActionCommand(OnSearch, 500);
        }

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="obj"></param>
        private void OnSearch(object obj)
        {
            // MacroDeItems stays null until LoadData succeeds, so a search before then does
            // nothing.
            if (MacroDeItems != null)
            {
                // The filter is set on the collection's default view, so it affects every binding
                // that shows MacroDeItems through that view. Assigning Filter makes the view
                // re-evaluate its items.
                ICollectionView defaultView = CollectionViewSource.GetDefaultView(MacroDeItems);
                if (!string.IsNullOrEmpty(Keywords))
                {
                    defaultView.Filter = new Predicate<object>(Filter);
                }
                else
                {
                    defaultView.Filter = null;
                }
            }
        }

        /// <summary>
        /// 过滤
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool Filter(object obj)
        {
            // This is a case-insensitive substring match. An item is kept if Keywords occurs in
            // its Id, Name, PyCode or WbCode, checked in that order and stopping at the first hit,
            // and a null field counts as no match. For example, the keyword "AB" keeps an item
            // whose Name is "Abc".
            DictDeMacro deMacro = (DictDeMacro)obj;
            string arg = Keywords.ToLower();
            if (!deMacro.Id.ToString().ToLower().Contains(arg))
            {
                if (!(deMacro.Name?.ToLower().Contains(arg) ?? false))
                {
                    if (!(deMacro.PyCode?.ToLower().Contains(arg) ?? false))
                    {
                        return deMacro.WbCode?.ToLower().Contains(arg) ?? false;
                    }

                    return true;
                }

                return true;
            }

            return true;
        }
        
        /// <summary>
        /// 加载数据
        /// </summary>
        public async void LoadData()
        {
            try
            {
                WaitMessage = "正在加载特殊元素宏...";
                // A null or empty result leaves the previous MacroDeItems in place and sets only
                // Message, not MessageLevel.
                List<DictDeMacro> list = await Api().DictDeMacroApi.List();
                if (list == null || list.Count == 0)
                {
                    Message = "未找到特殊元素宏";
                    return;
                }
                // A new collection gets its own default view, so a filter from an earlier search
                // is dropped until the search runs again.
                MacroDeItems = new ObservableCollection<DictDeMacro>(list);
                Message = $"成功加载{list.Count}个特殊元素宏";
                MessageLevel = IconType.Success;
            }
            catch (Exception ex)
            {
                Message = $"加载特殊元素宏失败:{ex.Message}";
                MessageLevel = IconType.Error;
            }
            finally
            {
                // This runs on every path, including the early return, so the wait message is
                // always cleared.
                WaitMessage = null;
            }
        }
        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            if (SelectedMacroDeItem == null)
            {
                ShowErrorMsg("请选择特殊元素宏");
            }

            // base.Validate() runs even with no selection, and the result is false when either
            // check fails.
            return base.Validate() && SelectedMacroDeItem != null;
        }
        public override string GetParentModule()
        {
            return ParentModule;
        }
    }

    /// <summary>
    /// MacroDataElementListFgm.xaml 的交互逻辑
    /// </summary>
    public partial class MacroDataElementListFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 903006;

        public MacroDataElementListFgm(string patientModule = null)
        {
            InitializeComponent();
            // LoadData is not awaited, so the constructor returns before the list arrives.
            Model.ModuleId = MODULE_ID;
            Model.ParentModule = patientModule;
            Model.LoadData();
        }
    }
}
