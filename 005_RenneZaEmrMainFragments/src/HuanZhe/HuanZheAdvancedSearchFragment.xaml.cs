using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// 高级查询: the patient search criteria (HuanZheAdvancedSearchVM), submitted to the list
    /// that opened it.
    /// </summary>
    public partial class HuanZheAdvancedSearchFragment : DialogFragmentModal
    {
        public HuanZheAdvancedSearchFragment()
        {
            InitializeComponent();
            Model.LoadData();
        }
    }
}
