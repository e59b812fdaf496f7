namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// Audit states of a cost-detail record, as the reporting-platform upload page lists them
    /// (success "1", failure "0"; its source list shows the failure code beside "1").
    /// </summary>
    public static class CostDetailPatch
    {
        public const string STATUS_SUCCESS = "1";

        public const string STATUS_FAIL = "0";
    }
}
