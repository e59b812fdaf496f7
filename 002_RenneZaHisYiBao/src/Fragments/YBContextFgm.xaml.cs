/*
 * A container panel that hosts child context panels and adds each child's model to its own view
 * model, so building a context passes through every child.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// YBContextFgm.xaml 的交互逻辑
    /// </summary>
    public partial class YBContextFgm : YBContextPanel
    {
        YBContextFgmVM ViewModel = null;

        public YBContextFgm()
        {
            ViewModel = new YBContextFgmVM();
            this.Model = ViewModel;
            InitializeComponent();
        }

        public void AddPanel(YBContextPanel panel)
        {
            // Null panels are ignored.
            if (panel != null)
            {
                ViewModel.ViewModelList.Add(panel.Model);
                this.panel.Children.Add(panel);
            }
        }
    }
}
