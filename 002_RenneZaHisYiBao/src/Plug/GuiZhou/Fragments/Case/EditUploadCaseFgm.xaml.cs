using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    /// <summary>
    /// 编辑上传病案: the dialog of EditUploadCaseFgmVM; the caller fills the model (patient,
    /// discharge date, code), runs its Init and shows the dialog.
    /// </summary>
    public partial class EditUploadCaseFgm : DialogFragmentModal
    {
        public static int MODULE_ID = -1;

        public EditUploadCaseFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
        }
    }
}
