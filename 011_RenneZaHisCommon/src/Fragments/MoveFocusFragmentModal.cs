/*
 * Handles arrow and Enter key navigation inside a modal fragment. Each key event first goes to any
 * handler registered for its source element in CustomHandleControls, and the event stops there if
 * that handler sets Handled. Enter on LastControl, or with Ctrl held, wraps focus to FirstControl.
 * Enter inside an open ComboBox or CheckComboBox waits until the dropdown closes before focus
 * moves. Left and Right leave a TextBox only when the caret sits at its edge, and every other case
 * goes to the base handler.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using System.Windows.Input;
using RenneZa.Common.Util;
using System.Windows.Controls;
using RenneZa.Common.Command;
using System.Windows;
using RenneZa.Common.Model.View;
using RenneZa.Common.Extension;
using RenneZa.Controls.Attached;
using Xceed.Wpf.Toolkit;

namespace RenneZa.His.Common.Fragments
{
    public class MoveFocusFragmentModal : FragmentModal
    {

        protected UIElement LastControl { get; set; }
        protected UIElement FirstControl { get; set; }
        /// <summary>
        /// The keys are the elements that raised the event (e.OriginalSource). The dictionary is
        /// filled by subclasses; this class only reads it.
        /// </summary>
        protected Dictionary<object, Action<KeyEventArgs>> CustomHandleControls;
        protected override void OnCommandMoveFocus(object obj)
        {
            if (obj is KeyEventArgs e)
            {
                if (CustomHandleControls.ContainsKey(e.OriginalSource))
                {
                    CustomHandleControls[e.OriginalSource]?.Invoke(e);
                }
                if(e.Handled)
                {
                    return;
                }
                // If FirstControl is null, nothing is focused, but the Enter key is still consumed
                // here.
                if (e.OriginalSource==LastControl || e.KeyboardDevice.Modifiers == ModifierKeys.Control)
                {
                    
                    if (e.Key==Key.Return)
                    {
                        FirstControl?.Focus();
                        return;
                    }
                }
                if(e.Key==Key.Return)
                {
                   
                    //控件被下拉打开，按下Enter键
                    if(e.OriginalSource is ComboBoxItem)
                    {
                        if(e.Source is ComboBox combobox)
                        {
                            combobox.OnDropDownClosedCallback(() =>
                            {
                                base.OnCommandMoveFocus(obj);
                            });
                            return;
                        }
                       
                    }
                    if (e.OriginalSource is CheckBox)
                    {
                        if (e.Source is CheckComboBox checkcombobox)
                        {
                            checkcombobox.OnDropDownClosedCallback(() =>
                            {
                                base.OnCommandMoveFocus(obj);
                            });
                            return;
                        }

                    }
                }
                else if(e.Key==Key.Left && e.Source!=FirstControl)
                {
                    //有光标的textbox，不移动上个控件
                    if (e.OriginalSource is TextBox textbox && textbox.CaretIndex == 0)
                    {
                        e.Handled = true;
                        // Handled is set before moving so the key is not processed again.
                        // OnFocusMoveOutside is passed to FocusUtil as the callback.
                        FocusUtil.MoveFocusToPrevious(this, () => OnFocusMoveOutside());
                        return;
                    }

                }
                else if (e.Key == Key.Right && e.Source != LastControl)
                {
                    //有光标的textbox，不移动下个控件
                    if (e.OriginalSource is TextBox textbox && textbox.CaretIndex == textbox.Text.Length)
                    {
                        e.Handled = true;
                        FocusUtil.MoveFocusToNext(this, () => OnFocusMoveOutside());
                        return;
                    }

                }
                
                // This catches Enter outside a dropdown, Left and Right that were not taken above,
                // and every other key.
                base.OnCommandMoveFocus(e);
            }
        }

        public MoveFocusFragmentModal()
        {
            // Creating the dictionary here keeps the ContainsKey lookup above from hitting null.
            CustomHandleControls = new Dictionary<object, Action<KeyEventArgs>>();
        }

    }
}
