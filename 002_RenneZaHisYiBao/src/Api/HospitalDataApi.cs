namespace RenneZa.His.YiBao.Api
{
    /// <summary>
    /// Routes of the hospital-side catalogue the insurance item matching (医保对码) reads and
    /// writes; they sit beside the revoke routes the page calls directly
    /// (/front2-api-hospital/revoke/hospital[/base]), "base" being the 诊疗 (basic item) variant.
    /// </summary>
    public static class HospitalDataApi
    {
        /// <summary>本院药品/材料目录（分页）</summary>
        public const string HospitalYbApi = "/front2-api-hospital/hospital";

        /// <summary>本院诊疗项目目录（分页）</summary>
        public const string HospitalYbBasicApi = "/front2-api-hospital/hospital/base";

        /// <summary>保存药品/材料对码</summary>
        public const string HospitalDuiMaApi = "/front2-api-hospital/match/hospital";

        /// <summary>保存诊疗项目对码</summary>
        public const string BasicHospitalDuiMaApi = "/front2-api-hospital/match/hospital/base";
    }

    /// <summary>
    /// Names of the paging arguments of the server's list routes (as the generated APIs send them).
    /// </summary>
    public static class PageParam
    {
        public const string pageSize = "size";

        public const string PageIndex = "page";
    }
}
