/*
 * Constructs a modal dialog fragment from its XAML and stamps its model with the shared static
 * MODULE_ID, which starts at -1.
 */
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// AnesthesiaItemMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class AnesthesiaItemMgrFgm : DialogFragmentModal
    {
        public static int MODULE_ID = -1;

        public AnesthesiaItemMgrFgm()
        {
            InitializeComponent();

            this.Model.ModuleId = MODULE_ID;
        }
    }
}
