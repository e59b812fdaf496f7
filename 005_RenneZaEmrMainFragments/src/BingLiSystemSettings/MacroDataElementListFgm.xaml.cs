/*
 * Lets the user pick one macro data element from a list loaded through DictDeMacroApi. LoadData
 * fills MacroDeItems and reports the outcome through Message, MessageLevel and WaitMessage. Search
 * runs through SearchCommand, which installs or removes a keyword filter on the collection's
 * default view, so the bound list shrinks without the collection changing. Validate passes only
 * once an item is selected. The fragment sets the module id and starts loading as soon as it is
 * constructed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public class MacroDataElementListVM : ModalViewModel
    {
        ICommand _searchCommand;
        public MacroDataElementListVM()
        {
            Title = "宏病程选择数据元";
            SelectedMacroDeItem = null;
            Keywords = "";
            SearchCommand = new ActionCommand(OnSearch, 500);
        }

        private void OnSearch(object obj)
        {
            // Before any data has loaded, search does nothing. The filter belongs to the current
            // collection's view, so a collection assigned later by LoadData starts with its own
            // unfiltered view.
            if (MacroDeItems != null)
            {
                //获取默认的 CollectionView
                var defaultView = CollectionViewSource.GetDefaultView(MacroDeItems);

                if (!string.IsNullOrEmpty(Keywords))
                {
                    //为 CollectionView 设置 Filter 属性值为自定义的过滤方法
                    defaultView.Filter = (a) => Filter(a);
                }
                else
                {
                    defaultView.Filter = null;
                }
            }
        }

        private bool Filter(object obj)
        {
            var macroDe = (DictDeMacro)obj;
            // Matching is case-insensitive because both sides are lowercased, and the Id is
            // compared as text. A null Name, PyCode or WbCode counts as no match through the "==
            // true" test. For example, the keyword "AB" matches the Name "xaBc", since this
            // compares "ab" with "xabc".
            var keywords = Keywords.ToLower();
            if (macroDe.Id.ToString().ToLower().Contains(keywords) ||
                macroDe.Name?.ToLower().Contains(keywords) == true ||
                macroDe.PyCode?.ToLower().Contains(keywords) == true ||
                macroDe.WbCode?.ToLower().Contains(keywords) == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Because this is async void, callers cannot await it. Every outcome is reported through
        /// the message properties, and the finally block clears WaitMessage on success, on an empty
        /// result and on an error.
        /// </summary>
        public async void LoadData()
        {
            //全部数据项
            try
            {
                WaitMessage = "正在获取数据...";
                var list = await DictDeMacroApi.List();
                // A null or empty result leaves MacroDeItems unchanged and sets only the message,
                // without touching MessageLevel.
                if (list == null || list.Count == 0)
                {
                    Message = "未获取到任何宏病程数据元!";
                }
                else
                {
                    this.MacroDeItems = new ObservableCollection<DictDeMacro>(list);
                    Message = $"获取到[{list.Count}]个宏病程数据元";
                    MessageLevel = IconType.Success;
                }
            }
            catch (Exception e)
            {
                Message = "发生错误," + e.Message;
                MessageLevel = IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }

        /// <summary>
        /// 重表单检查
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            if (SelectedMacroDeItem == null)
            {
                ShowErrorMsg("请先选择宏病程数据元");
            }
            // base.Validate is always evaluated first, but the result is false whenever nothing is
            // selected, whatever the base returns.
            return base.Validate() && SelectedMacroDeItem != null;
        }

        /// <summary>
        /// 宏数据元数据
        /// </summary>
        public ObservableCollection<DictDeMacro> MacroDeItems
        {
            get => (ObservableCollection<DictDeMacro>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 选中的宏数据元
        /// </summary>
        public DictDeMacro SelectedMacroDeItem
        {
            get => (DictDeMacro)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 搜索关键词
        /// </summary>
        public string Keywords
        {
            get => GetString();
            set => SetValue(value);
        }

        public ICommand SearchCommand { get => _searchCommand; set => _searchCommand = value; }

    }

    /// <summary>
    /// MacroDataElementListFgm.xaml 的交互逻辑
    /// </summary>
    public partial class MacroDataElementListFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 903006;
        public MacroDataElementListFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            // LoadData returns at its first await, so the constructor finishes before the list
            // arrives.
            Model.LoadData();
        }
    }
}
