/*
 * Modal dialog that sets up its view model with the module id, then loads a group result for a
 * hospital code and register id when shown.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Controls;
using RenneZa.His.Common;

namespace RenneZa.His.Dip.Fragments
{
    /// <summary>
    /// PatientDipGroupFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PatientDipGroupFgm : DialogFragmentModal
    {
        public static int MODULE_ID = -1;

        public PatientDipGroupFgmVM ViewModel => Model;

        public PatientDipGroupFgm()
        {
            InitializeComponent();
            // MODULE_ID is read once per construction, so it must be set before the dialog is
            // created.
            Model.ModuleId = PatientDipGroupFgm.MODULE_ID;
            Model.Init();

            Loaded += (s, e) =>
            {
                // ActualWidth is only measured after layout, so the progress total is set on
                // Loaded rather than in the constructor.
                Model.TotalProgress = gridProgress.ActualWidth;
            };
        }

        public async Task OnShowData(string hospCode, string registerId)
        {
            // Any exception from LoadGroupResult reaches the awaiting caller.
            await Model.LoadGroupResult(hospCode, registerId);
        }
    }
}
