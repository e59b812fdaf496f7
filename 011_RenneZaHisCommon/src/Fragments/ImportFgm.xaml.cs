/*
 * Dialog whose constructor tags its view model with the shared module id, then loads the model's
 * data.
 */
using System.Windows;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Controls;
using RenneZa.His.Models;

namespace RenneZa.His.Common.Fragments
{
    /// <summary>
    /// ImportFgm.xaml 的交互逻辑
    /// </summary>
    public partial class ImportFgm : DialogFragmentModal
    {
        /// <summary>
        /// Static, so it is shared by all instances and read at construction; changing it affects
        /// only dialogs created afterward.
        /// </summary>
        public new static int MODULE_ID = -1;
        public ImportFgmVM ViewModel { get => Model; }

        public ImportFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.InitData();
        }

    }
}
