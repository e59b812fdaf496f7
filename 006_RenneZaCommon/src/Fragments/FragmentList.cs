/*
 * Base page for list screens whose view model implements IListViewModel. When commands are
 * initialised, it puts its own add and delete handlers on that model. The delete handler warns
 * when nothing is selected and, after an OK/Cancel confirmation, removes the selection from Items.
 * Pager and grid handlers refresh the model on a page change and number rows across pages.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using RenneZa.Common.Command;
using RenneZa.Common.Extension;
using RenneZa.Common.Constant;

namespace RenneZa.Common.Fragments
{
    [DesignTimeVisible(false)]
    public class FragmentList : FragmentWaitable
    {
        /// <summary>
        /// Static, so one first-page index is shared by every list; ListViewModel uses it as its
        /// default PageIndexStart.
        /// </summary>
        static int pageIndexStart;
        public static int PageIndexStart { get => pageIndexStart; set => pageIndexStart = value; }

        IListViewModel model;
        IListViewModel Model { get => model; set => model = value; }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        protected override void InitialCommand()
        {
            base.InitialCommand();
            // Commands are attached only when the DataContext is a list model; otherwise Model
            // stays null.
            if (this.DataContext is IListViewModel m)
            {
                this.Model = m;
                m.CommandAdd = new ActionCommand(OnCommandAdd);
                m.CommandDel = new ActionCommand(OnCommandDel);
            }
        }

        protected virtual void OnCommandAdd(object parameter)
        {

        }

        protected virtual void OnCommandDel(object parameter)
        {
            var m = this.Model;
            if (m.SelectedItem == null)
            {
                m.Message = "请先选择一项，再删除！";
                m.MessageLevel = IconType.Warning;
                return;
            }
            else
            {
                if (MessageBox.Show(ParentWindow, "确认是否删除？", "删除", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                {
                    OnExecuteDel(m.SelectedItem);
                }
            }
        }

        /// <summary>
        /// Subclasses override this to delete from a backing store; the base only removes the item
        /// from the in-memory list.
        /// </summary>
        protected virtual void OnExecuteDel(object selectedItem)
        {
            this.Model.Items.Remove(selectedItem);
        }

        protected void Pagination_PageIndexChanged(object sender, RoutedEventArgs e)
        {
            // Pages that keep their list model as a resource give it to an inner panel, not to the page: the pager
            // then finds it in its own data context.
            var t = (this.Model ?? (sender as FrameworkElement)?.DataContext as IListViewModel).CommandRefresh;
            if (t != null)
            {
                e.Handled = true;
                // The new page index comes from OriginalSource when it is an int, and 0 otherwise.
                t.Execute(((Func<object, int>)((args) => { return (args as int?) ?? 0; }))(e.OriginalSource));
            }
        }

        protected void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if (this.Model != null)
            {
                // Numbers rows across pages: PageIndex 2, PageSize 20 and row index 0 give header
                // 41. Without a model, numbering starts at 1 on each page.
                e.Row.Header = this.Model.PageIndex * this.Model.PageSize + e.Row.GetIndex() + 1;
            }
            else
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
        }
    }
}
