/*
 * Lets the user pick a diagnosis from a list before a prescription is sent. The dialog keeps the
 * list from its constructor and, once loaded, closes at once if the list is null or empty;
 * otherwise it hands the list to the model. The model's Validate blocks confirmation until a row
 * is selected.
 */
using System.Collections.Generic;
using System.Windows;
using RenneZa.His.Models.Db;
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public class SendChuFangSelDiagFgmVM : ModalViewModel
    {
        public override bool Validate()
        {
            // With nothing selected the error is attached to DataList so it shows against the
            // list, and base validation is skipped.
            if (SelectedDataItem == null)
            {
                AddError(nameof(DataList), "至少选择一项");
                return false;
            }

            return base.Validate();
        }

        public void InitData(List<MzDiagRecord> diagList)
        {
            DataList = diagList;
        }

        public List<MzDiagRecord> DataList
        {
            get
            {
                return GetValue<List<MzDiagRecord>>();
            }

            set
            {
                SetValue(value);
            }
        }

        public MzDiagRecord SelectedDataItem
        {
            get
            {
                return GetValue<MzDiagRecord>();
            }

            set
            {
                SetValue(value);
            }
        }
    }

    /// <summary>
    /// SendChuFangSelDiag.xaml 的交互逻辑
    /// </summary>
    public partial class SendChuFangSelDiagFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 102004;
        public SendChuFangSelDiagFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

        private List<MzDiagRecord> diagList;

        /// <summary>
        /// Chains to the parameterless constructor so the module id is set; the list reaches the
        /// model only when the fragment loads.
        /// </summary>
        public SendChuFangSelDiagFgm(List<MzDiagRecord> diagList) : this()
        {
            this.diagList = diagList;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            // Closing here means a missing or empty list never opens an empty picker.
            if (diagList == null || diagList.Count == 0)
            {
                Close();
                return;
            }

            Model.InitData(diagList);
        }
    }
}
