/*
 * Code-behind for a modal remote assistance fragment: the constructor links and initializes its
 * model, closing stops the VNC server through that model, and the log box keeps its newest text in
 * view.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RenneZa.Common.Fragments;
using RenneZa.Controls;

namespace RenneZa.Admin.Fragments
{
    /// <summary>
    /// RemoteAssistanceFragment.xaml 的交互逻辑
    /// </summary>
    public partial class RemoteAssistanceFragment : FragmentModal
    {

        public RemoteAssistanceFragment()
        {
            InitializeComponent();
            // The model gets this fragment before Init runs, so Init already sees it.
            Model.Fragment = this;
            Model.Init();
        }

        public override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            //such time to stop vnc
            Model.StopVncServer(false);
        }

        private void TxtLog_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every text change, so each appended log line scrolls into view.
            txtLog.ScrollToEnd();
        }
    }
}
