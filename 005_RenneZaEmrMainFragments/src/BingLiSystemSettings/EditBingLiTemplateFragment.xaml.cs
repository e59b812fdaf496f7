/*
 * Opens a modal editor for the template whose id is passed in, binding a new EMR view-model to the
 * embedded EmrView in design mode before loading that template. Closing can be vetoed by the EMR
 * view-model, and ClosedEvent subscribers are told after the close.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.ViewModel;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// Interaction logic for EditBingLiTemplateFragment.xaml
    /// </summary>
    public partial class EditBingLiTemplateFragment : FragmentModal
    {
        public static int MODULE_ID = 903031;
        public EventHandler ClosedEvent;
        public EditBingLiTemplateFragment(string templateId, bool isReadOnly)
        {
            // A null or empty id throws before any UI is built.
            if (string.IsNullOrEmpty(templateId))
            {
                throw new ArgumentException("未知类型模板");
            }
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.IsReadOnly = isReadOnly;
            Model.EmrVM = new WDEmrBaseVM(EmrView);
            Model.EmrVM.EmrView.DesignModeEx = true;
            Model.EmrVM.FragmentModal = this;
            Model.TemplateId = templateId;
            // Runs last, so the module id, read-only flag and view-model are already set when
            // loading starts.
            Model.LoadData(templateId);
        }

        public override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // A false result keeps the modal open.
            if (!Model.EmrVM.OnClosing())
            {
                e.Cancel = true;
            }
        }
        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Passes null event args.
            ClosedEvent?.Invoke(this, null);
        }
    }
}
