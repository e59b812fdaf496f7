namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// Route of the drug store's stock list, beside the "His.YkDrugStock..." routes of YkDrugStockApi. The drug search
    /// boxes of the store's bills (stock out, transfer, requisition, cost and retail price adjustment) query it in their service-2
    /// mode: GET with QueryPageSize, QueryPage, QueryKeyword, QueryColumns (the page's own filter: store, supplier, ...)
    /// and QuerySql; the reply holds totalCount and the page of stock rows, each carrying the fields its page's pick
    /// and save read.
    /// </summary>
    public static class YkDrugStockRoutes
    {
        public const string ListStock = "His.YkDrugStock.ListStock";
    }
}
