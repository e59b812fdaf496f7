/*
 * Code-behind for the result-request page. The constructor gives the view model module ID 231000.
 * On load, the page hands each child part's view model to its own model, binds the report printer
 * to the PrintReport element, and then calls InitBasisData. On close, it calls OnFragementClos on
 * the NeedRegist part.
 */
using System;
using System.Windows;
using RenneZa.Lis.Business.ViewModel;
using System.Windows.Threading;
using RenneZa.Common.Model.View;

namespace RenneZa.Lis.Business.Fragments
{
    /// <summary>
    /// ApplyForResultFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ApplyForResultFragment
    {
        /// <summary>
        /// This field is public, static and writable, so other code can change it; each constructor
        /// reads whatever value it holds at that moment.
        /// </summary>
        public static int MODULE_ID = 231000;
        public ApplyForResultFragment()
        {
            InitializeComponent();
            Model.ModuleId = ApplyForResultFragment.MODULE_ID;
        }
        /// <summary>
        /// Example: a total width of 1205 gives middleW = 1205/4 = 301, because the cast drops
        /// fractions before the integer division. Column 0 then gets 301*, column 1 a fixed 5 px,
        /// and column 2 gets 899*. With isAdd set, column 0 becomes 0* and column 2 takes 1200*.
        /// </summary>
        private void SetActualWidth(bool isAdd)
        {
            double allWidth = left.ActualWidth + middle.ActualWidth + right.ActualWidth;
            int middleW = (int)allWidth / 4;
            if (isAdd)
            {
                middleW = 0;
            }
            GridContent.ColumnDefinitions[0].Width = new GridLength(middleW, GridUnitType.Star);
            GridContent.ColumnDefinitions[1].Width = new GridLength(5, GridUnitType.Pixel);// GridSplitter列宽度
            GridContent.ColumnDefinitions[2].Width = new GridLength(allWidth - 5 - middleW, GridUnitType.Star);
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // The page hands its parts' view models to the request model, then starts it.
            Model.PatientModel = PatientInfo.Model;
            Model.ApplyBillModel = ApplyBill.Model;
            Model.ApplyGroupModel = ApplyGroup.Model;
            Model.NeedApplyModel = NeedRegist.Model;
            Model.ApplyProjectModel = ApplyProject.Model;
            Model.ResultCompareModel = HistoryResultCompare.Model;
            Model.EquipResultModel = EquipResults.Model;
            Model.OptRecordModel = OptRecords.Model;
            Model.Reporter.Binding(PrintReport);
            // InitBasisData runs after every assignment above, so all child model properties are
            // already set when it starts.
            Model.InitBasisData(this);
        }

        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            this.NeedRegist.OnFragementClos();
        }

    }
}
