/*
 * Modal dialog whose constructor builds its markup-defined content and then initialises the
 * inherited Model.
 */
using RenneZa.Common;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Controls;
using RenneZa.Common.Model;
using RenneZa.Common.Fragments;

namespace RenneZa.His.Common.Fragments.Report
{
    /// <summary>
    /// 报表管理
    /// </summary>
    public partial class ReportImportExportMgrFgm : DialogFragmentModal
    {
        public ReportImportExportMgrFgm()
        {
            InitializeComponent();
            // Model.Init runs only after InitializeComponent has loaded the markup content.
            Model.Init();
        }
    }
}
