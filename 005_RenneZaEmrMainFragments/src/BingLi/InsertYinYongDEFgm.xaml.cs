using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 引用数据元：lists the citable data elements (and, for a patient, the value each holds) and
    /// submits with the chosen insert mode.
    /// </summary>
    public partial class InsertYinYongDEFgm : DialogFragmentModal
    {
        public InsertYinYongDEFgm()
        {
            InitializeComponent();
        }
    }
}
