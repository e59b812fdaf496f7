namespace RenneZa.ThirdParty.Interface.KeDong
{
    /// <summary>
    /// Names the KeDong mapping uses: the upload apis whose results it saves back (each the
    /// platform path under "api/v2", as KeDongApi.Post takes it) and the context entry that holds the
    /// platform's check messages.
    /// </summary>
    public static class KeDongConfig
    {
        public static class Table
        {
            public const string Upload_FeeDetails_V1 = "/upload/feeDetails/v1";
            public const string Upload_PrescriptionDetails_V1 = "/upload/prescriptionDetails/v1";
            public const string Upload_Orders_V1 = "/upload/orders/v1";
        }

        public static class Api
        {
            public static class V1
            {
                public static class Default
                {
                    public const string Data_Message = "data_message";
                }
            }
        }
    }
}
