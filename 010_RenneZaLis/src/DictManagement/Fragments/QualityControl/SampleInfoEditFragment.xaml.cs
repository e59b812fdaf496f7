/*
 * Modal dialog that creates or edits a quality-control sample. The constructor loads the model's
 * data, fills in default dates when no sample is given, sets the title and hands the sample and
 * equipment map to the model. Submit awaits SaveSampleInfo. Only when that returns true does it
 * report the sample through AddSuccessAction and close.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.DictManagement.Fragments.QualityControl
{
    /// <summary>
    /// SampleInfoEditFragment.xaml 的交互逻辑
    /// </summary>
    public partial class SampleInfoEditFragment : FragmentModal
    {
        /// <summary>
        /// Called with the saved sample only after SaveSampleInfo passes its checks and completes without throwing.
        /// </summary>
        public Action<QcSampleInfo> AddSuccessAction;
        
        /// <summary>
        /// Passing no sample means "create new": the defaults give an end one month after the start
        /// and an expiry two years after it.
        /// </summary>
        internal SampleInfoEditFragment(Dictionary<object, object> equipMap, QcSampleInfo model = null)
        {
            InitializeComponent();
            Model.InitDatas();
            if (model == null)
            {
                model = new QcSampleInfo();
                // Reading the clock once keeps all three default dates relative to the same
                // instant.
                var now = DateTime.Now;
                model.ExpDate = now.AddYears(2);
                model.StartDate = now;
                model.EndDate = now.AddMonths(1);
            }
            ((ViewModelModule)Model).Title = "编辑";
            Model.SampleInfo = model;
            Model.HospitalEquipDatas = equipMap;
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.fragment = this;
        }

        /// <summary>
        /// Because this is async void, an exception from SaveSampleInfo is caught here. It is shown
        /// as a warning and the dialog stays open; if Messager is null, the error is dropped
        /// silently.
        /// </summary>
        protected override async void OnCommandSubmit(object obj)
        {
            try
            {
                // A false result leaves the dialog open and skips the callback.
                if (!await Model.SaveSampleInfo()) return;
                AddSuccessAction?.Invoke(Model.SampleInfo);
                Close();
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
        }
    }
}
