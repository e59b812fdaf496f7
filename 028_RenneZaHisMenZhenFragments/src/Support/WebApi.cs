namespace RenneZa.His.MenZhen
{
    /// <summary>API server routes the outpatient print slips read.</summary>
    public static class WebApi
    {
        /// <summary>Examination costs of a visit (flowNo, hospId).</summary>
        public const string IpService_GetJianchaCost = "IpService/GetJianchaCost";
    }
}
