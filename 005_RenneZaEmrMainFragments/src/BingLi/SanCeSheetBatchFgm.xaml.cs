/*
 * Code-behind for a modal fragment that tags its model with a module id and lets Return and the
 * arrow keys move keyboard focus between cells of the dgTest grid, much like a spreadsheet. Inside
 * a TextBox, Left and Right first move the caret and only move focus once the caret sits at the
 * start or end of the text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// SanCeSheetBatchFgm.xaml 的交互逻辑
    /// </summary>
    public partial class SanCeSheetBatchFgm : FragmentModal
    {
        public static int MODULE_ID = 901104;
        public new SanCeSheetBatchFgmVM ViewModel => Model;

        public SanCeSheetBatchFgm() 
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            // PreviewKeyDown tunnels, so this handler sees the key before the focused cell editor
            // or the grid can act on it.
            dgTest.PreviewKeyDown += DataGrid_PreviewKeyDown;
        }

        private void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (
                  e.Key == Key.Return
                  || e.Key == Key.Down
                  || e.Key == Key.Up
                  || e.Key == Key.Left
                  || e.Key == Key.Right
            )
            {
                UIElement originalSource = e.OriginalSource as UIElement;
                // Example: with "abcde" and the caret at 3, Left returns unhandled and the TextBox
                // moves the caret to 2; with the caret at 0, focus moves to the left neighbour
                // instead.
                if (originalSource is TextBox)
                {
                    var currentPosition = (originalSource as TextBox).CaretIndex;
                    if (e.Key == Key.Left && currentPosition != 0)
                    {
                        return;
                    }
                    else if (e.Key == Key.Right && currentPosition != (originalSource as TextBox).Text.Length)
                    {
                        return;
                    }
                }
                // Marking the key handled stops the grid and the editor from also processing it.
                e.Handled = true;
                originalSource.MoveFocus(new TraversalRequest(GetTraversalDirection(e.Key)));
            }
        }

        /// <summary>
        /// Return falls to the default case, so it moves focus right, just as Right does.
        /// </summary>
        private static FocusNavigationDirection GetTraversalDirection(Key key)
        {
            switch (key)
            {
                case Key.Down:
                    return FocusNavigationDirection.Down;
                case Key.Up:
                    return FocusNavigationDirection.Up;
                case Key.Left:
                    return FocusNavigationDirection.Left;
                default:
                    return FocusNavigationDirection.Right;
            }
        }

        /// <summary>
        /// Moves focus from whatever element holds keyboard focus, and does nothing when no
        /// UIElement has focus.
        /// </summary>
        private void MoveFocus(FocusNavigationDirection direction)
        {
            TraversalRequest request = new TraversalRequest(direction);

            UIElement elementWithFocus = System.Windows.Input.Keyboard.FocusedElement as UIElement;
            if (elementWithFocus != null)
            {
                elementWithFocus.MoveFocus(request);
            }
        }
    }
}
