/*
 * Code-behind for the modal edit dialog: the constructor loads the XAML layout, then stamps this
 * dialog's MODULE_ID onto the base class's Model.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Emr.Models;
using RenneZa.BribeFen;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class EditDaBianFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 901102;

        public EditDaBianFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }
    }
}
