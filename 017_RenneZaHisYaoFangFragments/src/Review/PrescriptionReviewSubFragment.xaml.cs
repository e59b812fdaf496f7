/*
 * Sets up a list fragment for reviewing sampled prescriptions: the constructors give the shared
 * Model its module id and, when given, the sampling details and their count, and loading binds the
 * report control before loading data.
 */
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;

using RenneZa.His.Models.View;

namespace RenneZa.His.YaoFang.Fragments.Review
{
    /// <summary>
    /// 抽样处方点评 界面
    /// </summary>
    public partial class PrescriptionReviewSubFragment : FragmentList
    {
        /// <summary>
        /// Hides the base class's MODULE_ID with this fragment's own value.
        /// </summary>
        new
        public static int MODULE_ID = 301500;


        /// <summary>
        /// 构造
        /// </summary>
        public PrescriptionReviewSubFragment()
        {
            this.InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
        }

        /// <summary>
        /// 抽样处方点评
        /// </summary>
        /// <param name="details">抽样详情</param>
        public PrescriptionReviewSubFragment(List<YfSamplingDetailExt> details):this()
        {
            this.Model.SamplingDetails = details;
            // A null details list throws here.
            this.Model.PrescriptionReviewCount = details.Count;
        }


        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            
            // The reporter is bound to PrescriptionReport before InitDatas runs.
            Model.Reporter.Binding(this.PrescriptionReport);
            Model.InitDatas();
        }
    }
}
