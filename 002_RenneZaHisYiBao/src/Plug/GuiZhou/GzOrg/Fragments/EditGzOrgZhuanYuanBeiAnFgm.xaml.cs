using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments {
    /// <summary>
    /// The dialog's model; its members stand in EditGzOrgZhuanYuanBeiAnFgmVM.cs.
    /// </summary>
    public partial class EditGzOrgZhuanYuanBeiAnFgmVM : ModalViewModel {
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
