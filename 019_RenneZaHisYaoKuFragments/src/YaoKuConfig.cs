namespace RenneZa.His.YaoKu
{
    /// <summary>
    /// Product types used by the trace-code binding: a drug whose cost category is "III" is of type
    /// ProductType_yy, any other drug of type ProductType_ph.
    /// </summary>
    public static class YaoKuConfig
    {
        public const string ProductType_yy = "yy";
        public const string ProductType_ph = "ph";
    }
}
