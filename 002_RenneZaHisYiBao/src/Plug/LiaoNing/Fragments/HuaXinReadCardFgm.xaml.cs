using System.Windows.Input;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    /// <summary>
    /// HuaXinReadCardFgm.xaml 的交互逻辑: the patient query dialog of the HuaXin plug-in
    /// (written in its plainest form from its callers: HuaXinYbPlug.GetPatients and the
    /// password-change handler read its Model).
    /// </summary>
    public partial class HuaXinReadCardFgm
    {
        public HuaXinReadCardFgm()
        {
            InitializeComponent();
        }

        private void DataGridRow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click on a patient row accepts that patient, as the OK button does.
            this.OnCommandSubmit(null);
        }
    }
}
