namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    public partial class HuanZheMgrVM
    {
        // Backing fields of the properties in HuanZheMgrVM.BuildQueryData.cs.
        private bool aym;
        private static string ayn;
        private static ChildHuLiRange ayo;
        private HuanZheMgrFragments ayp;
        private bool ayq;
        private bool ayr;
        private bool ays;
    }
}
