/*
 * Hosts a dialog fragment inside a window, picks the window's owner, and binds the window to the
 * fragment's data context. The fragment's submit and cancel callbacks are turned into DialogResult
 * true or false followed by closing the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Emr.Main.ViewModel;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// FragmentDialog.xaml 的交互逻辑
    /// </summary>
    public partial class FragmentDialog : Window
    {
        public FragmentDialog(DialogFragmentModal fragment, Window parent = null)
        {
            InitializeComponent();
            if (parent == null)
            {
                // With no parent given, the main window owns this one unless this window is itself
                // the main window. In that case the owner is taken from the window holding the
                // fragment, and any exception is shown in a message box, leaving Owner unset.
                if (this != Application.Current.MainWindow)
                {
                    Owner = Application.Current.MainWindow;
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
            // These assignments replace any callbacks the fragment already had. ResultOk ignores
            // the model it receives, so callers read the result from the dialog outcome and the
            // shared data context.
            fragment.ActionSubmited = ResultOk;
            fragment.ActionCancel = ResultCancel;
            grid.Children.Add(fragment);
            // Sharing the fragment's DataContext makes bindings in the window resolve against the
            // same view model as the fragment.
            DataContext = fragment.DataContext;
        }
        private void ResultCancel()
        {
            DialogResult = false;
            this.Close();
        }

        private void ResultOk(ModalViewModel obj)
        {
            DialogResult = true;
            this.Close();
        }

    }
}
