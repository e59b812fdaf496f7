/*
 * Dialog that copies the static MODULE_ID into its Model, then starts Model.Init without awaiting
 * it, and exposes that Model as ViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.Dip.Fragments
{
    public partial class HospitalDipConfigFgm : DialogFragmentModal
    {
        public static int MODULE_ID = -1;

        public HospitalDipConfigFgm()
        {
            InitializeComponent();

            Model.ModuleId = MODULE_ID;
            Model.Init();
        }

        public HospitalDipConfigFgmVM ViewModel => Model;
    }
}
