/*
 * Code-behind for a modal dialog fragment; its constructor only loads the markup, and it adds no
 * logic.
 */
namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    using RenneZa.Common.Fragments;

    /// <summary>
    /// EditUploadSettingsFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditUploadSettingsFgm : DialogFragmentModal
    {
        public EditUploadSettingsFgm()
        {
            InitializeComponent();
        }
    }
}
