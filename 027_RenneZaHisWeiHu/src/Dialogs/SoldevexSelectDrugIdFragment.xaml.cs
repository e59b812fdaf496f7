/*
 * Dialog for picking a drug id from a list of dynamic rows: the model holds the rows and the bound
 * selected row, and both a double-click on the grid and the submit command copy the selected row's
 * DrugId into the public SoldevexDrugId field before the base submit runs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Dynamic;

using RenneZa.Common.Model.View;
using RenneZa.Common.Fragments;

namespace RenneZa.His.WeiHu.Dialogs
{
    public class SoldevexSelectDrugIdModal : ModalViewModel
    {
        public ObservableCollection<ExpandoObject> SoldevexDrugDatas { get => (ObservableCollection<ExpandoObject>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// Dynamic, so DrugId is looked up at run time, and a row without that member throws when
        /// it is read.
        /// </summary>
        public dynamic SoldevexRow { get => GetValue(); set => SetValue(value, nameof(SoldevexRow)); }
    }
    /// <summary>
    /// SoldevexSelectDrugIdFragment.xaml 的交互逻辑
    /// </summary>
    public partial class SoldevexSelectDrugIdFragment : DialogFragmentModal
    {
        /// <summary>
        /// Stays null until a selected row is confirmed by double-click or submit.
        /// </summary>
        public string SoldevexDrugId;

        public SoldevexSelectDrugIdFragment()
        {
            InitializeComponent();
            SoldevexDatas.MouseDoubleClick += SoldevexDatas_MouseDoubleClick;
        }

        public SoldevexSelectDrugIdFragment(ObservableCollection<ExpandoObject> soldevexDrugDatas):this()
        {
            this.Model.SoldevexDrugDatas = soldevexDrugDatas;
        }

        private void SoldevexDatas_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var row = this.Model.SoldevexRow;

            if (row == null) return;
            
            // Set here as well as in OnCommandSubmit, so the id is kept even when the submit
            // command cannot execute.
            this.SoldevexDrugId = row.DrugId;

            if (this.Model.CommandSubmit.CanExecute(true))
            {
                this.Model.CommandSubmit.Execute(true);
            }
        }

        protected override void OnCommandSubmit(object obj)
        {
            var row = this.Model.SoldevexRow;

            // Confirm with no selection leaves the dialog open and SoldevexDrugId unchanged.
            if (row == null) return;

            this.SoldevexDrugId = row.DrugId;

            base.OnCommandSubmit(null);
        }
    }
}
