namespace RenneZa.His.YiBao.Model
{
    public static partial class YBConst
    {
        /// <summary>
        /// The insurance centre's sign-in (签到) transaction; its request carries the certificate
        /// signature and the encryption key.
        /// </summary>
        public const string SERVER_SIGN_AUTH = "9001";

        /// <summary>医保目录类别: 西药, 中成药 (not limited by the price checks).</summary>
        public const string YBCatgXY = "1";
        public const string YBCatgZY = "2";

        /// <summary>Column keys of an uploaded cost line (YBUploadedCostDetailItem).</summary>
        public const string Key_ItemName = "ItemName";
        public const string Key_ItemCode = "ItemCode";
        public const string Key_ItemSpec = "ItemSpec";
        public const string Key_ItemType = "ItemType";
        public const string Key_Unit = "Unit";
        public const string Key_Price = "Price";
        public const string Key_Amount = "Amount";
        public const string Key_TotalCost = "TotalCost";
        public const string Key_OwnCost = "OwnCost";
        public const string Key_OwnPrice = "OwnPrice";
        public const string Key_LimitPriceItem = "LimitPriceItem";
        public const string Key_RecipeId = "RecipeId";
        public const string Key_DocName = "DocName";
        public const string Key_DocTime = "DocTime";
        public const string Key_ApplyOffice = "ApplyOffice";
        public const string Key_PerformOffice = "PerformOffice";
        public const string Key_Approve = "Approve";
        public const string Key_Area = "Area";
        public const string Key_BedNo = "BedNo";
        public const string Key_DrugSpec = "DrugSpec";
        public const string Key_DrugPackagingSpec = "DrugPackagingSpec";
        public const string Key_PlaceOrigin = "PlaceOrigin";
        public const string Key_StandardProductionUnit = "StandardProductionUnit";
        public const string Key_TCMMedicationSign = "TCMMedicationSign";

        /// <summary>Keys under which a call leaves its certificate number and serial in the context.</summary>
        public static class ContextKey
        {
            public const string V_MDTRT_CERTNO = "V_MDTRT_CERTNO";
            public const string INFO_REF = "INFO_REF";
        }
    }
}
