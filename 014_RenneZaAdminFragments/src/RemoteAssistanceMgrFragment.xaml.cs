/*
 * Builds the modal view, gives the model this fragment before calling its Init, and keeps the log
 * box scrolled to its newest text.
 */
using RenneZa.Common.Fragments;
using System.Windows.Controls;
using RenneZa.His.Models;

namespace RenneZa.Admin.Fragments
{
    public partial class RemoteAssistanceMgrFragment : FragmentModal
    {
		public RemoteAssistanceMgrFragment()
        {
            InitializeComponent();
            this.Model.Fragment = this;
            this.Model.Init();
		}

        private void TxtLog_TextChanged(object sender, TextChangedEventArgs e)
        {
			txtLog.ScrollToEnd();
		}
	}
}
