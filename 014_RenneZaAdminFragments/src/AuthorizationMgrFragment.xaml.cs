/*
 * Builds a modal fragment that links its model back to itself, initializes that model, and numbers
 * grid rows in their headers.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.Admin.Fragments
{
    /// <summary>
    /// AuthorizationMgrFragment.xaml 的交互逻辑
    /// </summary>
    public partial class AuthorizationMgrFragment : FragmentModal
    {
        public AuthorizationMgrFragment()
            : base()
        {
            this.InitializeComponent();
            // Assigned before Init, so the fragment is already set when the model initializes.
            this.Model.Fragment = this;
            this.Model.Init();
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row is headed 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }
    }

}
