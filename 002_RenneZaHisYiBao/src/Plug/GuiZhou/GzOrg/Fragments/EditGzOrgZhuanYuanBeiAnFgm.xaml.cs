using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments {
    /// <summary>
    /// Adds nothing to ModalViewModel, and the dialog body is an empty grid.
    /// </summary>
    public class EditGzOrgZhuanYuanBeiAnFgmVM : ModalViewModel {
    }

    /// <summary>
    /// EditGzOrgZhuanYuanBeiAnFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditGzOrgZhuanYuanBeiAnFgm : DialogFragmentModal {
        public EditGzOrgZhuanYuanBeiAnFgm() {
            InitializeComponent();
        }
	}
}
