namespace RenneZa.ThirdParty.Interface.ZhuanZhen
{
    /// <summary>
    /// The referral platform's request paths (under ZyOpenPlatformUtil.RequestUrl) that the
    /// consultation screens call by name.
    /// </summary>
    public static class ZyApi
    {
        public const string queryConsultationHospItal = "opSrv/App/RequestOp/queryConsultationHospItal";
        public const string queryConsultationDept = "opSrv/App/RequestOp/queryConsultationDept";
        public const string addConsultation = "opSrv/App/RequestOp/addConsultation";
    }
}
