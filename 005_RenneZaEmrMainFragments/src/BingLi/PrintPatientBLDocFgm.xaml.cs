/*
 * Hosts the patient record print view in a modal fragment. The constructor builds a
 * PatientBingLiDocPrintEmrVM over EmrView and links it both ways before calling Init. Closing is
 * delegated to that view model, and ClosedEvent is raised after closing.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using RenneZa.Common.Fragments;

    /// <summary>
    /// 可修改病程
    /// </summary>
    public partial class PrintPatientBLDocFgm :FragmentModal
    {
        public static int MODULE_ID = 901101;
        private void MenuItem_Click(object sender, RoutedEventArgs e) { }
        public EventHandler ClosedEvent;

        public PrintPatientBLDocFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;

            // The view model must have FragmentModal and FragmentVM set before Init runs.
            Model.EmrVM = new PatientBingLiDocPrintEmrVM(EmrView);
            Model.EmrVM.FragmentModal = this;
            Model.EmrVM.FragmentVM = Model;
            Model.EmrVM.Init();

        }

        /// <summary>
        /// 关闭时
        /// </summary>
        public override void OnClosing(CancelEventArgs e)
        {
            // The view model decides whether closing may proceed. A false result cancels the
            // close.
            if (!Model.EmrVM.OnClosing())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 关闭后
        /// </summary>
        /// <param name="e"></param>
        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (ClosedEvent != null)
            {
                // The event is raised with null arguments.
                ClosedEvent(this, null);
            }
        }



    }
}
