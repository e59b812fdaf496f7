/*
 * Shows a modal dialog for adding or editing a GyParameter row. The constructor hands the row to
 * the view model, and submit closes the dialog only when both validation and saving succeed.
 */
using System.Windows.Controls;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Extension;
using RenneZa.His.Common;

namespace RenneZa.His.WeiHu.Dialogs.YiZhuZiDian
{
    public partial class AddOrModifyCanShuGuanLiFragment : DialogFragmentModal
    {
        public static int MODULE_ID = 201002;

        public AddOrModifyCanShuGuanLiFragment(GyParameter parameter)
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.InitData(parameter);
        }

        protected override async void OnCommandSubmit(object obj)
        {
            // Short-circuit evaluation keeps SaveData from running when validation fails, and a
            // failed save leaves the dialog open.
            if (Model.ValidateWithMessage() && await Model.SaveData())
            {
                ParentFragment?.FragmentClose(this);
            }
        }
    }
}
