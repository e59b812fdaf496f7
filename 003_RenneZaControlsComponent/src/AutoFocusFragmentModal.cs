using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Attached;
using Xceed.Wpf.Toolkit;

namespace RenneZa.Controls.Component
{
    /// <summary>
    /// 自动移动焦点的弹框: a DialogFragmentModal whose move-focus command walks its controls.
    /// Enter on LastControl (or Ctrl+Enter) goes back to FirstControl, Enter elsewhere moves to the
    /// next control, Left/Right leave a TextBox only at the start/end of its text.
    /// </summary>
    public class AutoFocusFragmentModal : DialogFragmentModal
    {
        protected UIElement FirstControl { get; set; }
        protected UIElement LastControl { get; set; }

        protected override void OnCommandMoveFocus(object obj)
        {
            if (obj is KeyEventArgs e)
            {
                if (e.Handled)
                    return;
                if ((e.OriginalSource == LastControl || e.KeyboardDevice.Modifiers == ModifierKeys.Control) && e.Key == Key.Return)
                {
                    FirstControl?.Focus();
                    return;
                }
                if (e.Key == Key.Return)
                {
                    // Enter inside an open drop-down moves focus once the drop-down has closed.
                    if (e.OriginalSource is ComboBoxItem && e.Source is ComboBox combobox)
                    {
                        combobox.OnDropDownClosedCallback(() => base.OnCommandMoveFocus(obj));
                        return;
                    }
                    if (e.OriginalSource is CheckBox && e.Source is CheckComboBox checkcombobox)
                    {
                        checkcombobox.OnDropDownClosedCallback(() => base.OnCommandMoveFocus(obj));
                        return;
                    }
                }
                else if (e.Key == Key.Left && e.Source != FirstControl)
                {
                    if (e.OriginalSource is TextBox textbox && textbox.CaretIndex == 0)
                    {
                        e.Handled = true;
                        FocusUtil.MoveFocusToPrevious(this, () => OnFocusMoveOutside());
                        return;
                    }
                }
                else if (e.Key == Key.Right && e.Source != LastControl)
                {
                    if (e.OriginalSource is TextBox textbox && textbox.CaretIndex == textbox.Text.Length)
                    {
                        e.Handled = true;
                        FocusUtil.MoveFocusToNext(this, () => OnFocusMoveOutside());
                        return;
                    }
                }
                base.OnCommandMoveFocus(e);
            }
        }
    }
}
