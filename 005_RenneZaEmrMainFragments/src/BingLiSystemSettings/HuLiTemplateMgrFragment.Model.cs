namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public partial class HuLiTemplateMgrFragment
    {
        /// <summary>The view model the XAML declares as the "Model" resource.</summary>
        public HuLiTemplateMgrFragmentVM Model => (HuLiTemplateMgrFragmentVM)Resources["Model"];
    }
}
