using System;
using System.Windows;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class PatientFareViewModel : ListViewModel<object>
    {
    }
    /// <summary>
    ///     费用信息
    /// </summary>
    public partial class PatientFareFragment : FragmentList
    {
        public PatientFareFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            Model.Fragment = this;
            PaginationStatus.PageSizies = new[] { 100, 200, 300, 500, 1000 };
            Model.InitData();
        }

        public async void LoadFares(ZhuYuanRegisterInfo patient)
        {
            // Point the model at the selected patient first, so that a patient with no charges
            // does not leave the previous patient's code, info and fares in place.
            // Start again from the first page, since the page index left from the previous patient
            // may be past the end of this patient's list.
            Model.PageIndex = 0;
            Model.PatientCode = patient.RegisterId;
            Model.PatientInfo = patient;
            var count = await Model.LoadPatientCounts(patient.RegisterId);
            if (count == 0)
            {
                Model.Items?.Clear();
                return;
            }
            Model.LoadPatientFares();
        }
    }

    public partial class PatientFareAddViewModel : ModalViewModel
    {
        public DateTime CreateDate { get => GetDateTime(DateTime.Now); set { SetValue(value); Validate(true, nameof(CreateDate)); } }

        /// <summary>
        /// Defaults to 1. Only zero fails validation, so negative quantities pass.
        /// </summary>
        public int Quantity { get => GetInt(1); set { SetValue(value); Validate(value == 0, nameof(Quantity)); } }
    }

    /// <summary>
    ///     费用新增
    /// </summary>
    public partial class PatientFareAddFragment : DialogFragmentModal
    {
        public PatientFareAddFragment()
        {
            InitializeComponent();
        }

        protected override void OnCommandSubmit(object obj)
        {
            base.OnCommandSubmit(obj);
        }
    }
}
