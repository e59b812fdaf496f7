/*
 * Code-behind for a modal dialog: it builds the XAML content, then sets the base class's
 * Model.ModuleId to the static MODULE_ID (901109).
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// EditBabyInfoFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditBabyInfoFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 901109;
        public EditBabyInfoFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }
    }
}
