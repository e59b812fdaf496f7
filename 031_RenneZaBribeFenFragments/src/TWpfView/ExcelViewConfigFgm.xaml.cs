/*
 * Lets the user bind mapping fields to a form by dragging them from a list onto check boxes in a
 * supplied grid. SetViewPanel shows the grid and wires drop and highlight handlers on its direct
 * CheckBox children. The list item handlers start a move drag carrying the item's DataContext. A
 * drop that carries a MappingFieldObject hands it to Model.BindingField together with the check
 * box's FieldCellConf.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.BribeFen.Fragments.TTask;
using BribeFen.TDataDriver;
using System;
using BribeFen.TMapping;
using RenneZa.BribeFen.Fragments.TWpfView;

namespace RenneZa.BribeFen.Fragments.TWpfView
{
    /// <summary>
    /// A field cell with a selection flag stored by the base under the key "IsSelected".
    /// </summary>
    public class FieldCellConf : FieldCell
    {
        public bool IsSelected
        {
            get { return GetBool("IsSelected"); }
            set { SetValue(value, "IsSelected"); }
        }

        public FieldCellConf()
        {

        }
    }

    /// <summary>
    /// ExcelViewConfigFgm.xaml 的交互逻辑
    /// </summary>
    public partial class ExcelViewConfigFgm : DialogFragmentModal
    {
        //列表项
        private ListBoxItem draggedItem;

        public ExcelViewConfigFgm()
        {
            InitializeComponent();

            // The model gets a reference back to this dialog.
            Model.Fragment = this;
        }

        //列表项
        private void ListBoxItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Kept in a field so MouseMove can restart the drag with the same item.
            draggedItem = sender as ListBoxItem;
            if (draggedItem != null)
            {
                // WPF's DoDragDrop blocks until the drop completes, so the drag begins on press
                // with no distance threshold.
                DragDrop.DoDragDrop(draggedItem, draggedItem.DataContext, DragDropEffects.Move);
            }
        }

        //列表项
        private void ListBoxItem_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point mousePos = e.GetPosition(null);
                // The position is relative to the window, not to the press point.
                if (draggedItem != null && Math.Abs(mousePos.X) > SystemParameters.MinimumHorizontalDragDistance &&
                    Math.Abs(mousePos.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    DragDrop.DoDragDrop(draggedItem, draggedItem.DataContext, DragDropEffects.Move);
                }
            }
        }

        //目标表单控件
        private void targetCheckBox_Drop(object sender, DragEventArgs e)
        {

            // Drops without a mapping field payload are ignored.
            if (e.Data.GetDataPresent(typeof(MappingFieldObject)))
            {
                var fieldObj = e.Data.GetData(typeof(MappingFieldObject)) as MappingFieldObject;
                (sender as CheckBox).Background = Brushes.White;

                // If the check box's DataContext is not a FieldCellConf, null is passed on.
                var fCtrl = (sender as CheckBox).DataContext as FieldCellConf;
                Model.BindingField(fieldObj, fCtrl);
            }
        }

        internal void SetViewPanel(Grid grid)
        {
            contentCtrl.Content = grid;
            // Only direct children are wired; check boxes nested in other panels do not accept
            // drops.
            foreach (var item in grid.Children)
            {
                if (item is CheckBox chkbox)
                {
                    chkbox.AllowDrop = true;
                    chkbox.Drop += targetCheckBox_Drop;
                    chkbox.DragEnter += targetCheckBox_DragEnter;
                    chkbox.DragLeave += targetCheckBox_DragLeave;
                }
            }
        }

        private void targetCheckBox_DragLeave(object sender, DragEventArgs e)
        {
            if (sender is CheckBox checkBox)
            {
                checkBox.Background = Brushes.White;
            }
        }

        private void targetCheckBox_DragEnter(object sender, DragEventArgs e)
        {
            if (sender is CheckBox checkBox)
            {
                // Marks the check box under the pointer; DragLeave and Drop reset it to white.
                checkBox.Background = Brushes.LightSkyBlue;
            }
        }
    }
}
