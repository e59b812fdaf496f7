/*
 * Code-behind for the bill panel: once loaded it has its view model run InitDatas, Enter moves
 * focus to the next control, and a double-click asks the model to delete a group.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Util;

namespace RenneZa.Lis.Business.Fragments
{
    public partial class ApplyBillFragment 
    {
        public ApplyBillFragment()
        {
            InitializeComponent();
        }

        protected override void OnCommandMoveFocus(object obj)
        {
            KeyEventArgs kArgs = obj as KeyEventArgs;
            if (kArgs != null
              && kArgs.Key == Key.Return
              && !kArgs.Handled)
            {
                // If Enter comes from a list item, the method returns without marking the key
                // handled, so focus stays where it is.
                if (kArgs.OriginalSource is ListBoxItem)
                {
                    return;
                }
                // Setting Handled before moving focus means this method's own guard skips the same
                // key press if it arrives again.
                kArgs.Handled = true;
                FocusUtil.MoveFocusToNext(this, () =>
                {
                    return this.OnFocusMoveOutside();
                });
            }
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitDatas();
        }

        private void MouseDouble_DeleteGroup(object sender, MouseButtonEventArgs e)
        {
            Model.DeleteGroup(new object());
        }
    }

}
