/*
 * Generic list view model that stores its properties through the base class's name-keyed
 * GetValue/SetValue. It keeps the latest non-null selection, so a confirm action still has an item
 * after the grid clears its selection. Changing PageSize through its setter may reset the page
 * index and triggers CommandRefresh. The explicit IListViewModel members read and write the same
 * named values as the typed properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;

namespace RenneZa.Common.Fragments
{
    public class ListViewModel<T> : WaitableViewModel, IListViewModel
    {
        T selectedItemLast;
        public ListViewModel()
        {
            PageSize = 20;
            CommandAdd = new ActionCommand();
            CommandDel = new ActionCommand();
            Items = new ObservableCollection<T>();
        }

        public ObservableCollection<T> Items { get => (ObservableCollection<T>)GetValue(); set => SetValue(value); }

        public T SelectedItem { get => (T)GetValue(); set => SetValue(value); }
        public T SelectedItemLast { get => selectedItemLast; private set => selectedItemLast = value; }

        /// <summary>
        /// Every stored value passes through here; a non-null SelectedItem is also copied to
        /// SelectedItemLast, so clearing the selection keeps the previous item.
        /// </summary>
        protected override void SetValue(object value, [CallerMemberName] string propertyName = "", [CallerMemberName] string callerName = "")
        {
            base.SetValue(value, propertyName, callerName);
            if ("SelectedItem" == propertyName && value != null)
            {
                SelectedItemLast = SelectedItem;
            }
        }

        public void SetKeyValuePair(object value, [CallerMemberName] string propertyName = "", [CallerMemberName] string callerName = "")
        {
            if (value != null)
            {
                // value must be a KeyValuePair<object, object>, or the cast throws; a pair with a
                // null key is stored as null.
                if (((KeyValuePair<object, object>)value).Key == null)
                    value = null;
            }
            base.SetValue(value, propertyName, callerName);
        }

        /// <summary>
        /// Defaults to the shared FragmentList.PageIndexStart until set on this instance.
        /// </summary>
        public int PageIndexStart { get => GetInt(FragmentList.PageIndexStart); set => SetInt(value); }
        public int PageSize { get => GetInt(); set { int old = GetInt(); SetInt(value); if (old != value) {
                        // When the size changes, the page resets to the first one if its first
                        // item offset under the new size passes PageTotal. Example: start 0, page
                        // 5, new size 50, PageTotal 200 gives 250 > 200, so the page becomes 0.
                        // The list is then refreshed if the command allows it.
                        if ((PageIndex-PageIndexStart) * value > PageTotal)
                            PageIndex = PageIndexStart;
                        if (CommandRefresh?.CanExecute(null)==true)
                            CommandRefresh.Execute(null);
                    } } }
        public int PageIndex { get => GetInt(PageIndexStart); set => SetInt(value); }
        public int PageTotal { get => GetInt(); set => SetInt(value); }
        public ICommand CommandAdd { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand CommandDel { get => (ICommand)GetValue(); set => SetValue(value); }
        object IListViewModel.SelectedItem { get => GetValue(nameof(SelectedItem)); set => SetValue(value, nameof(SelectedItem)); }
        IList IListViewModel.Items { get => (IList)GetValue(nameof(Items)); set => SetValue(value, nameof(Items)); }
        IconType IListViewModel.MessageLevel { get => (IconType)GetValue(nameof(MessageLevel)); set => SetValue(value, nameof(MessageLevel)); }

        /// <summary>
        /// Prefers the current selection, falls back to the last non-null one, and shows a warning
        /// when neither exists.
        /// </summary>
        public void ConfirmSelectedItem(Action<T> action = null)
        {
            if (SelectedItem!=null)
            {
                action?.Invoke(SelectedItem);
            }
            else if (SelectedItemLast != null)
            {
                action?.Invoke(SelectedItemLast);
            }
            else
            {
                Message = "请先选择一项再确认！";
                MessageLevel = IconType.Warning;
            }
        }

        public void ConfirmSelectedItems(MultiSelector selector, Action<List<T>> action = null)
        {
            if (selector.SelectedItems == null || selector.SelectedItems.Count == 0)
            {
                Message = "请先选择一项再确认！";
                MessageLevel = IconType.Warning;
                return;
            }
            List<T> items = new List<T>();
            // Each selected item is cast to T, so a selector holding other item types throws here.
            foreach (T item in selector.SelectedItems)
            {
                items.Add(item);
            }
            action?.Invoke(items);
        }

        public void SetPageSize(int page)
        {
            // Writes the size directly, skipping the property setter's page reset and refresh.
            SetValue(page, nameof(PageSize));
        }
    }
}
