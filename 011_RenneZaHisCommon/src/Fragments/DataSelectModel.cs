/*
 * Lets the user move items from a filterable list of candidates into a separate selected list.
 * SetDataSource adds IsSelected, CHARGENO, NAME, Dept and OperateText to each source object
 * through dynamic, then FilterDatas rebuilds CanSelectDatas from that full list using FilterKey.
 * Assigning CanSelectDatas binds it to the stored ListBox grouped by Dept, but only after
 * InitDatas has stored the ListBox. InitDatas also creates HaveSelectedDatas and the add command,
 * so it must run before AddOrDelItem. AddOrDelItem toggles a source item by CHARGENO, adding a
 * clone to HaveSelectedDatas or removing it, and DeleteItem routes the highlighted selected row
 * through it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using Renneza.Service.Client.Data;

namespace RenneZa.His.Common.Fragments
{
    public class DataSelectModel : ModalViewModel
    {
        /// <summary>
        /// Full unfiltered source list; every filter pass rebuilds the visible list from this, so
        /// filtered-out items keep their state.
        /// </summary>
        private List<object> OldDbDatas;
        private ListBox SelectControl
        {
            get
            {
                return (ListBox)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// Last row given to HaveSelectedRow, kept so its IsSelected flag can be cleared when
        /// another row is chosen.
        /// </summary>
        private object PreRow = null;

        public Dictionary<object, object> DeptDatas
        {
            get
            {
                return (Dictionary<object, object>)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        internal ObservableCollection<object> CanSelectDatas
        {
            get
            {
                return (ObservableCollection<object>)GetValue();
            }
            set
            {
                SetValue(value);
                // Before InitDatas the ListBox is null, so the collection is only stored; each
                // pass creates a new collection, so the Dept grouping is added to a fresh default
                // view.
                if (value != null && SelectControl != null)
                {
                    SelectControl.ItemsSource = CanSelectDatas;
                    CollectionViewSource.GetDefaultView(SelectControl.ItemsSource).GroupDescriptions.Add(new PropertyGroupDescription("Dept"));
                }
            }
        }

        public ObservableCollection<object> HaveSelectedDatas
        {
            get
            {
                return (ObservableCollection<object>)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public object HaveSelectedRow
        {
            get
            {
                return GetValue();
            }
            set
            {
                // The value must expose a writable IsSelected member at run time, since it is set
                // through dynamic.
                if (value != null)
                {
                    ((dynamic)value).IsSelected = true;
                    if (PreRow != null)
                    {
                        ((dynamic)PreRow).IsSelected = false;
                    }
                }
                SetValue(value);
                PreRow = value;
            }
        }

        public string FilterKey
        {
            get
            {
                return GetString();
            }
            set
            {
                // Upper-cased so it compares with the upper-cased names and codes; null stays
                // null, which FilterDatas treats as no filter.
                SetValue(value?.ToUpper());
                FilterDatas();
            }
        }

        public ICommand CommandAddItem
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        internal void InitDatas(ListBox listBox)
        {
            SelectControl = listBox;
            HaveSelectedDatas = new ObservableCollection<object>();
            CommandAddItem = new ActionCommand(AddOrDelItem);
            // Data set before the ListBox existed is filtered again here so the new ListBox gets
            // bound.
            if (CanSelectDatas?.Count > 0)
            {
                FilterDatas();
            }
        }

        public void SetDataSource(List<object> dataSource, string idProp, string nameProp, string deptProp)
        {
            OldDbDatas = dataSource;
            foreach (dynamic item in OldDbDatas)
            {
                //初始化为不选中状态
                item.IsSelected = false;
                // These copies of the configured columns give the rest of the class fixed member
                // names to work with, whatever the source columns are called.
                item.CHARGENO = DataUtil.DynamicValueByKey(item, idProp);
                item.NAME = DataUtil.DynamicValueByKey(item, nameProp);
                item.Dept = DataUtil.DynamicValueByKey(item, deptProp);
                item.OperateText = "Add";
            }
            FilterDatas();
        }

        private void FilterDatas()
        {
            // With a null or empty source, CanSelectDatas keeps its previous value.
            if ((OldDbDatas?.Count ?? 0) == 0)
            {
                return;
            }
            ObservableCollection<object> canSelectDatas = new ObservableCollection<object>();
            foreach (dynamic item in OldDbDatas)
            {
                // An item whose NAME is null, or whose code lookup throws, is skipped silently
                // instead of stopping the whole pass.
                try
                {
                    if (string.IsNullOrEmpty(FilterKey))
                    {
                        canSelectDatas.Add(item);
                    }
                    else
                    {
                        string name = item.NAME.ToUpper();
                        string pyCode = PyWbCode.getPyCode(name);
                        string wbCode = PyWbCode.getWbCode(name);
                        // An item matches if the key appears in its name or in either code derived
                        // from it, so typing a short code finds the item as well as typing part of
                        // its name.
                        if (name.Contains(FilterKey) || pyCode.Contains(FilterKey) || wbCode.Contains(FilterKey))
                        {
                            canSelectDatas.Add(item);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            CanSelectDatas = canSelectDatas;
        }

        private void AddOrDelItem(object id)
        {
            // The id is compared as a string with CHARGENO; an id with no matching source item
            // does nothing.
            dynamic item = OldDbDatas.FirstOrDefault(a => string.Equals(((dynamic)a).CHARGENO, id.ToString()));
            //在可选列表里面
            if (item != null)
            {
                //已选中
                if (item.IsSelected)
                {
                    item.IsSelected = false;
                    item.OperateText = "Add";
                    //已选列表（界面右侧）
                    dynamic selectItem = HaveSelectedDatas.FirstOrDefault(a => string.Equals(((dynamic)a).CHARGENO, id.ToString()));
                    if (selectItem != null)
                    {
                        //从已选列表中移除
                        HaveSelectedDatas.Remove(selectItem);
                        // The source item is already reset above, so removing the copy finishes
                        // the toggle.
                        return;
                    }
                }
                else
                {
                    item.OperateText = "Remove";
                    item.IsSelected = true;
                    //复制一份加入已选列表
                    dynamic copyItem = DataUtil.DynamicClone(item);
                    copyItem.ParentId = item.Id;
                    copyItem.IsSelected = false;
                    HaveSelectedDatas.Add(copyItem);
                }
            }
        }

        internal void DeleteItem()
        {
            if (HaveSelectedRow == null)
            {
                return;
            }
            // The selected copy carries its source's CHARGENO, so this toggles the source item
            // back to unselected and removes the copy.
            AddOrDelItem(((dynamic)HaveSelectedRow).CHARGENO);
        }
    }
}
