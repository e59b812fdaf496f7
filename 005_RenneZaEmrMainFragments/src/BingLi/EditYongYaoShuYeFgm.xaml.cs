/*
 * Code-behind for a modal dialog: it builds the XAML content, then sets the base Model.ModuleId to
 * the static MODULE_ID (-1).
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// EditYongYaoShuYeFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditYongYaoShuYeFgm : DialogFragmentModal
    {
        public static int MODULE_ID = -1;
        public EditYongYaoShuYeFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }
    }
}
