namespace RenneZa.ThirdParty.Api.MedicalEleBill
{
    /// <summary>
    /// Keys of the e-bill fields in a reply's message body (the names the reply data classes map).
    /// </summary>
    public static class MedicalEleBillConst
    {
        public const string BillBatchCode = "billBatchCode";
        public const string BillNo = "billNo";
        public const string Random = "random";
        public const string CreateTime = "createTime";
        public const string BillQRCode = "billQRCode";
        public const string PictureData = "pictureData";
        public const string PictureUrl = "pictureUrl";
        public const string PictureNetUrl = "pictureNetUrl";
    }
}
