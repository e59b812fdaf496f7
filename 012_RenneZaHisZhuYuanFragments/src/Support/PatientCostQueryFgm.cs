using RenneZa.Common.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// The cost-query page's module id, under which the deposit and invoice prints read their parameters and
    /// reports. The page's class stands in PatientCostQueryFgm.xaml.cs (MODULE_ID = 801003), which is still
    /// pending with its view model; this piece holds the same number until that file comes in.
    /// </summary>
    public partial class PatientCostQueryFgm : FragmentModal
    {
        public static int MODULE_ID = 801003;
    }
}
