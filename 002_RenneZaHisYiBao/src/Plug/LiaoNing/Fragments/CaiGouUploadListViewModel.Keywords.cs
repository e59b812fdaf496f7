namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class CaiGouUploadListViewModel
    {
        /// <summary>
        /// The query keys of the purchase order's detail list (each its own name).
        /// </summary>
        private static class Keywords
        {
            internal const string sy_org_id = "sy_org_id";
            internal const string bill_sellno = "bill_sellno";
            internal const string md_aio_drug_code = "md_aio_drug_code";
            internal const string medins_list_code = "medins_list_code";
        }
    }
}
