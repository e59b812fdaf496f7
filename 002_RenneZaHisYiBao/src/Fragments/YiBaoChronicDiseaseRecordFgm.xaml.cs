using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 慢病处方备案记录: the page of YiBaoChronicDiseaseRecordFgmVM; the dialogs it opens (add,
    /// void reason) are pushed onto this page.
    /// </summary>
    public partial class YiBaoChronicDiseaseRecordFgm : FragmentModal
    {
        public static int MODULE_ID;

        public YiBaoChronicDiseaseRecordFgm()
        {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
            this.Model.Fragment = this;
            this.Model.InitData();
        }
    }
}
