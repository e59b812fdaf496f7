/*
 * Holds the WPF list screen and view model for pairing a selected medical fee category with a
 * typed electronic-invoice fee code. The fragment builds its view, calls the model's Init, and
 * forwards grid double-clicks to the model. Init fills a fixed building-type lookup, composes the
 * fee-category request string from the his object's HospitalCode and WsjCode, and clears the list.
 * Every model property is read and written through the base class's GetValue/SetValue under a
 * string key equal to the property name. The add command and the double-click handler both catch
 * their own exceptions and turn them into alert dialogs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice
{
    /// <summary>
    /// FareTypeMatchCodeFragment.xaml 的交互逻辑
    /// </summary>
    public partial class FareTypeMatchCodeFragment : FragmentList
    {
        public FareTypeMatchCodeFragment()
        {
            this.InitializeComponent();
            // Init runs once per fragment instance, after the view is built, and resets the
            // lookup, the request string and the list each time.
            this.Model.Init();
        }

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The sender and event args pass through unchanged, so the model reacts to the current
            // SelectItem rather than to anything in the event.
            this.Model.DataGrid_OnMouseDoubleClick(sender, e);
        }
    }

    /// <summary>
    /// The state lives in the base class's keyed store, so each getter's key must match the key its
    /// setter writes.
    /// </summary>
    public class FareTypeMatchCodeViewModel : ListViewModel<object>, INotifyPropertyChanged
    {
        /// <summary>
        /// 列表项
        /// </summary>
        public ObservableCollection<object> ListItem
        {
            // An explicit cast throws InvalidCastException if the key holds another type, while a
            // stored null passes through as null.
            get { return (ObservableCollection<object>)GetValue("ListItem"); }
            set { SetValue(value, "ListItem"); }
        }

        /// <summary>
        /// 选择的发票费用类别
        /// </summary>
        public ExpandoObject SelFyLb
        {
            // The value is read as dynamic and converted to ExpandoObject at run time, so a stored
            // non-Expando value fails only here, on read.
            get { return (dynamic)GetValue("SelFyLb"); }
            set { SetValue(value, "SelFyLb"); }
        }

        /// <summary>
        /// 获取发票费用类别的请求参数
        /// </summary>
        public string FyLbRequestParamsStr
        {
            get { return GetString("FyLbRequestParamsStr"); }
            set { SetValue(value, "FyLbRequestParamsStr"); }
        }

        /// <summary>
        /// 电子发票费用代码
        /// </summary>
        public string DzfpFyCode
        {
            get { return GetString("DzfpFyCode"); }
            set { SetValue(value, "DzfpFyCode"); }
        }

        /// <summary>
        /// 选择的项
        /// </summary>
        public ExpandoObject SelectItem
        {
            get { return (dynamic)GetValue("SelectItem"); }
            set { SetValue(value, "SelectItem"); }
        }

        /// <summary>
        ///  建筑类型Dic
        /// </summary>
        public Dictionary<object, object> BuiTypeDict
        {
            get { return (Dictionary<object, object>)GetValue("BuiTypeDict"); }
            set { SetValue(value, "BuiTypeDict"); }
        }

        /// <summary>
        /// 选择的建筑类型值
        /// </summary>
        public string SelBuiTypeValue
        {
            get { return GetString("SelBuiTypeValue"); }
            set { SetValue(value, "SelBuiTypeValue"); }
        }

        /// <summary>
        /// 选择的建筑类型索引
        /// </summary>
        public int SelBuiTypeIndex
        {
            get { return GetInt("SelBuiTypeIndex"); }
            set { SetValue(value, "SelBuiTypeIndex"); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init()
        {
            // The keys are the strings "0", "1" and "2", held as object, not integers, so any
            // lookup must use those strings.
            this.BuiTypeDict = new Dictionary<object, object>
            {
                { "0", "住宅" },
                { "1", "非住宅" },
                { "2", "其他" }
            };
            // With HospitalCode "H1" and WsjCode "W1" this yields "H1||W1||", with an empty third
            // segment after the last separator.
            this.FyLbRequestParamsStr = His.Common.His.his.HospitalCode + "||" + His.Common.His.his.WsjCode + "||" + "";

            LoadData();
        }

        /// <summary>
        /// 添加
        /// </summary>
        public ICommand CommandAddMatchCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The getter creates a new command on each access. The checks run in a fixed
                // order: category chosen, then code typed, then SFDLMC on the category. The first
                // failure stops the rest.
                return new ActionCommand(param =>
                {
                    try
                    {
                        if (SelFyLb == null)
                        {
                            throw new Exception("请选择医疗费用类别！");
                        }

                        if (string.IsNullOrWhiteSpace(DzfpFyCode))
                        {
                            throw new Exception("请输入电子发票收费类别！");
                        }
                        else if (string.IsNullOrWhiteSpace(((dynamic)SelFyLb).SFDLMC))
                        {
                            // SFDLMC is read through dynamic binding, so a category without that
                            // member throws a binder exception, which the catch below shows like
                            // any other message.
                            throw new Exception("请选择电子发票收费类别！");
                        }
                    }
                    catch (Exception ex)
                    {
                        WdWinUtils.Alert(ex.Message, "提示");
                    }

                });
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadData()
        {
            // Setting ListItem to null empties the list rather than loading rows into it.
            ListItem = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DataGrid_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A double-click with no row selected returns at once, with no dialog.
                if (SelectItem == null)
                {
                    return;
                }

                _ = SelectItem;
                WdWinUtils.WinConfirm("是否确认该维护？", "提示");
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
        }
    }
}
