/*
 * Modal dialog that lets the user tick projects for a given sample and piece of equipment, then
 * returns the ticked rows through a callback. The constructor puts both ids on the view model. The
 * load handler links the model to the dialog and calls InitDatas. Submit hands back the selected
 * rows and closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.DictManagement.Fragments.QualityControl
{
    /// <summary>
    /// CanAddProjectsFragment.xaml 的交互逻辑
    /// </summary>
    public partial class CanAddProjectsFragment : FragmentModal
    {
        /// <summary>
        /// Receives the ticked rows on submit. If no one has set it, submit just closes the dialog.
        /// </summary>
        public Action<List<ExamineProject>> SelectedProjectAction;
        
        public CanAddProjectsFragment(string sampleId, string equipId)
        {
            InitializeComponent();
            Model.SampleId = sampleId;
            Model.EquipId = equipId;
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.fragment = this;
            Model.Title = "项目信息";
            Model.InitDatas();
        }
        
        protected override void OnCommandSubmit(object obj)
        {
            // FindAll builds a new list, which may be empty when nothing is ticked. The callback
            // runs even then.
            SelectedProjectAction?.Invoke(Model.TordaVioatas.FindAll(row => row.IsSelected));
            Close();
        }
    }
}
