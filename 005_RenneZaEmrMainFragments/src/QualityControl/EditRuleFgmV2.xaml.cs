using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.QualityControl
{
    /// <summary>
    /// 新增或编辑质控规则（QualityControlRuleMgrFgmV2 以 FragmentDialog 弹出）
    /// </summary>
    public partial class EditRuleFgmV2 : DialogFragmentModal
    {
        public EditRuleFgmV2()
        {
            InitializeComponent();
            Model.ModuleId = QualityControlRuleMgrFgmV2.MODULE_ID;
            // 选择文档标准时由此页压入标准树
            Model.Fragment = this;
        }
    }
}
