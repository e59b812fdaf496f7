/*
 * Hosts a page in its own WPF window. Each constructor picks an owner window, places the page in
 * the window's grid, shares the page's view model as the window's DataContext, and hands the page
 * this window's message and loading services when it has none. The first constructor wires the
 * page's submit and cancel callbacks to ResultOk and ResultCancel; the second instead replaces the
 * view model's cancel command. Both results set DialogResult, which WPF only accepts while the
 * window is shown with ShowDialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Command;

namespace RenneZa.Common.Fragments
{
    public partial class FragmentDialogWindow : Window
    {
        public FragmentDialogWindow(DialogFragmentModal fragment, Window parent = null)
        {
            InitializeComponent();
            // Without an explicit parent, a visible main window becomes the owner; a hidden main
            // window leaves the dialog with no owner.
            if (parent == null)
            {
                if (this != Application.Current.MainWindow)
                {
                    if (Application.Current.MainWindow.IsVisible)
                    {
                        Owner = Application.Current.MainWindow;
                    }
                }
                else
                {
                    // This branch runs when the dialog is itself the application's main window,
                    // since WPF makes the first window created the main window. The owner then
                    // falls back to the window holding the page, and any failure is only shown in
                    // a message box.
                    try
                    {
                        Owner = Window.GetWindow(fragment);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message);
                    }
                }
            }
            else
            {
                Owner = parent;
            }

            // The private ResultOk overload matches the Action<ModalViewModel> signature and
            // ignores the model it receives.
            fragment.ActionSubmited = ResultOk;
            fragment.ActionCancel = ResultCancel;

            grid.Children.Add(fragment);
            DataContext = fragment.DataContext;
            GiveServices(fragment);
        }

        public FragmentDialogWindow(FragmentModal fragment, Window parent = null)
        {
            InitializeComponent();
            if (parent == null)
            {
                if (this != Application.Current.MainWindow)
                {
                    if (Application.Current.MainWindow.IsVisible)
                    {
                        Owner = Application.Current.MainWindow;
                    }
                }
                else
                {
                    try
                    {
                        Owner = Window.GetWindow(fragment);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message);
                    }
                }
            }
            else
            {
                Owner = parent;
            }

            grid.Children.Add(fragment);
            DataContext = fragment.DataContext;
            GiveServices(fragment);
            ModalViewModel vm = fragment.DataContext as ModalViewModel;
            if (vm != null)
            {
                // The page's own cancel command is replaced, so cancelling closes this window with
                // DialogResult false.
                vm.CommandCancel = new ActionCommand(o =>
                {
                    ResultCancel();
                });
            }
        }

        /// <summary>
        /// A page in its own window has no parent page: its messages and loading show in this
        /// window unless it has its own.
        /// </summary>
        private void GiveServices(Fragment fragment)
        {
            if (fragment.Messager == null) fragment.Messager = messager;
            if (fragment.Loading == null) fragment.Loading = loading;
        }

        /// <summary>
        /// 表示 模板窗口结果取消
        /// </summary>
        public void ResultCancel()
        {
            DialogResult = false;
            Close();
        }
  private  void ResultOk(ModalViewModel obj)
        {
            ResultOk();
        }

        /// <summary>
        /// 表示 模板窗口结果OK
        /// </summary>
        public void ResultOk()
        {
            DialogResult = true;
            Close();
        }
    }
}
