using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    /// <summary>
    /// EditHuaXinFZFFFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditHuaXinFZFFFgm : DialogFragmentModal
    {
        public EditHuaXinFZFFFgm()
        {
            // Builds the layout from XAML and creates the EditHuaXinFZFFFgmVMDict DataContext; both
            // are absent before this call.
            InitializeComponent();
        }
    }
}
