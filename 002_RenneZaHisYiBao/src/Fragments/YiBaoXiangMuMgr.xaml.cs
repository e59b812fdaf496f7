/*
 * Code-behind for the YiBaoXiangMuMgrFgm screen: it loads the XAML, tags the model with module
 * 500007, links the model to this view and starts it.
 */
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoXiangMuMgrFgm : FragmentModal
    {
        public static int MODULE_ID = 500007;

        public YiBaoXiangMuMgrFgm()
        {
            this.InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
            // Fragment is assigned before Init, so anything Init starts can already reach this
            // view.
            this.Model.Fragment = this;
            this.Model.Init();
        }
    }
}
