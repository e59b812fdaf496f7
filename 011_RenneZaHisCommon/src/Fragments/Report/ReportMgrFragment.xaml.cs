using RenneZa.Common.Fragments;

namespace RenneZa.His.Common.Fragments.Report
{
    /// <summary>
    /// 报告管理：报告列表及新增、编辑、设计、导入导出、启停用
    /// </summary>
    public partial class ReportMgrFragment : FragmentModal
    {
        public ReportMgrFragment()
        {
            InitializeComponent();
            // The model pushes its edit and design pages onto this fragment.
            Model.Fragment = this;
            Loaded += (s, e) => Model.Init();
        }
    }
}
