/*
 * Modal picker for a date span: loading initializes the model, and submitting closes the fragment
 * through its parent so that the closing hook can report the chosen dates.
 */
using RenneZa.Common.Fragments;
using System;
using System.ComponentModel;
using System.Windows;

namespace RenneZa.Lis.Business.Fragments.Child
{
    /// <summary>
    /// ApplyPatientDaysSearchFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ApplyPatientDaysSearchFragment : FragmentModal
    {
        public ApplyPatientDaysSearchFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitDatas();
        }

        internal Action<DateTime,DateTime> DaySpanAction;

        private bool isSubmit = false;
        protected override void OnCommandSubmit(object obj)
        {
            isSubmit = true;
            ParentFragment?.FragmentClose(this);
        }
        public override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Closing by any other route leaves the flag false, so the callback runs only after a
            // submitted close, and it receives the model's begin and end dates.
            if(isSubmit)
                DaySpanAction?.Invoke(Model.BeginDate,Model.EndDate);
        }


    }
}
