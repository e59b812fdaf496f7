namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>Order codes the outpatient order entry treats specially.</summary>
    public static class DbCode
    {
        /// <summary>The decoction-service order: its cost line carries the order's linked record.</summary>
        public const string ZJ001 = "ZJ001";
    }
}
