using RenneZa.Common.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// The execution-sheet print dialog's module id, under which the order-print page reads its print
    /// parameters. The dialog's class stands in YiZhuExecutesFragment.xaml.cs (MODULE_ID = 804005), which is
    /// still pending with YiZhuExecuteViewModel; this piece holds the same number until that file comes in.
    /// </summary>
    public partial class YiZhuZhiXingDanFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 804005;
    }
}
