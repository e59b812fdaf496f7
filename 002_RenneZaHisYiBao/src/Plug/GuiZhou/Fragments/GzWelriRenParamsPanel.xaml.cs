/*
 * Code-behind for a parameters panel that creates its own view model and initializes it.
 */
using System.Windows;
using RenneZa.His.YiBao.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments
{
    /// <summary>
    /// GzWelriRenParamsPanel.xaml 的交互逻辑
    /// </summary>
    public partial class GzWelriRenParamsPanel : YBContextPanel
    {
         

        public GzWelriRenParamsPanel()
        {
            GzWelriRenParamsPanelVM vm = new GzWelriRenParamsPanelVM();

            this.Model = vm;
            InitializeComponent();

            // Init runs only after InitializeComponent, and the model was assigned before it.
            vm.Init();
        }

       
    }
}
