using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    /// <summary>
    /// The card-password change dialog of the HuaXin patient query (written in its plainest form
    /// from its caller HuaXinYbPlug.GetPatients: it edits the query dialog's own model).
    /// </summary>
    public class UpdatePasswordFgmVM : ModalViewModel
    {
        public UpdatePasswordFgmVM()
        {
            this.Title = "修改密码";
        }

        /// <summary>The patient query dialog's model whose password fields are edited.</summary>
        public HuaXinReadCardFgmVM Model
        {
            get { return (HuaXinReadCardFgmVM)GetValue(); }
            set { SetValue(value); }
        }
    }

    /// <summary>
    /// UpdatePasswordFgm.xaml 的交互逻辑
    /// </summary>
    public partial class UpdatePasswordFgm
    {
        public UpdatePasswordFgm()
        {
            InitializeComponent();
        }
    }
}
