/*
 * Code-behind for the report edit dialog; it only loads the XAML layout, and EditReportInfoFgmVM
 * holds the dialog's state and rules.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.Common.Fragments.Report
{
    /// <summary>
    /// EditReportInfoFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditReportInfoFgm : DialogFragmentModal
    {
        public EditReportInfoFgm()
        {
            InitializeComponent();
        }
    }
}
