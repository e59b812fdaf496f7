/*
 * Shows the fee details of one selected doctor's order for a patient. The constructor keeps only
 * the order's fare records whose Farely is "Y" and hands them, with the patient and order, to the
 * model. In remove mode each record is first passed through TransExp and marked not to update. The
 * model's InitData runs once the fragment has loaded, and double-clicking the grid loads a save
 * record only outside remove mode.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.View;
using Renneza.Service.Client.Data;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// NurseValuationFragment.xaml 的交互逻辑
    /// </summary>
    public partial class NurseValuationFragment : FragmentList
    {
        public static int MODULE_ID = 804003;

        public Action ActionFragmentClosed { get; set; }
        public override void OnClosed(EventArgs e)
        {
            // If no handler is set, closing raises nothing extra.
            ActionFragmentClosed?.Invoke();
        }

        public NurseValuationFragment(ZhuYuanRegisterInfo PatientInfo, PatientYiZhuRec selectedRow, bool isRemoveRow = false)
        {
            InitializeComponent();

            Model.ModuleId = MODULE_ID;
            Model.Title = "医嘱价格详情";

            Model.PatientInfo = PatientInfo;
            Model.YzInfo = selectedRow;

            // ToList makes a new list, so filtering never changes the order row's own collection.
            var recs = selectedRow.YzFareDatas.ToList().FindAll(x => "Y".Equals(x.Farely));

            if (isRemoveRow)
            {
                var removeRecs = new ObservableCollection<ZyYzCostRecExt>();
                
                foreach (var rec in recs)
                {
                    // Each result has IsUpdate cleared before it is shown.
                    var removeRec = TransExp<ZyYzCostRecExt, ZyYzCostRecExt>.Trans(rec);
                    removeRec.IsUpdate = false;
                    removeRecs.Add(removeRec);
                }

                Model.FareInfoDatas = new ObservableCollection<ZyYzCostRecExt>(removeRecs);
            }
            else
            {
                // Outside remove mode the grid holds the same filtered record objects as the order
                // row.
                Model.FareInfoDatas = new ObservableCollection<ZyYzCostRecExt>(recs);
            }


            Model.Fragment = this;
            // Stores the remove-mode flag that the double-click handler checks.
            Model.IsRemoveDbData = isRemoveRow;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            // Runs after the base loading, using the patient, order and records set in the
            // constructor.
            Model.InitData();
        }

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // In remove mode a double-click does nothing.
            if (!Model.IsRemoveDbData) Model.LoadSaveRecord();
        }
    }
}
