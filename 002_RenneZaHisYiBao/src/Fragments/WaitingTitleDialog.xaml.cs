/*
 * A modal waiting dialog whose constructor builds its XAML view and then gives its model the
 * shared static MODULE_ID.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// WaitingTitleDialog.xaml 的交互逻辑
    /// </summary>
    public partial class WaitingTitleDialog : DialogFragmentModal
    {

        public static int MODULE_ID = -1;

        public WaitingTitleDialog()
        {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
        }
    }
}
