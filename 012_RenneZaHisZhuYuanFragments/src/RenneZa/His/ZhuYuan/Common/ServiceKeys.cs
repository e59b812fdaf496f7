namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// Ids of the stored queries of the local cache (HisLocalCacheUtil.ListBySqlId) that the surgery
    /// schedule reads. The query texts are server data, not in the source: each id is its name.
    /// </summary>
    public static class ZySurgerySqlId
    {
        public const string ZY_SURGERY_SCHEDULE_DR_LIST = "ZY_SURGERY_SCHEDULE_DR_LIST";
        public const string ZY_SURGERY_SCHEDULE_NURSE_LIST = "ZY_SURGERY_SCHEDULE_NURSE_LIST";
    }

    /// <summary>
    /// Ids of stored queries of the local cache used by the order pages (see ZySurgerySqlId).
    /// </summary>
    public static class HisSqlKey
    {
        public const string GET_NURSE = "GET_NURSE";
    }

    /// <summary>
    /// Routes of the inpatient order services; the server's route table is not in the source, so
    /// each route is sent under its own name.
    /// </summary>
    public static class HisWs
    {
        public const string PATIENT_DOCTOR_ADVICE_PISHI = "PATIENT_DOCTOR_ADVICE_PISHI";
    }

    /// <summary>
    /// Routes by service area (see HisWs).
    /// </summary>
    public static class ApiNames
    {
        public static class Zy
        {
            public static class Advice
            {
                public const string GetConsults = "Zy.Advice.GetConsults";
            }
        }
    }

    /// <summary>
    /// Routes of the inpatient system service (nurse valuation items); sent under their own names (see HisWs).
    /// </summary>
    public static partial class ServiceName
    {
        public const string SystemZhuYuanService_DeleteNurseValuationItem = "SystemZhuYuanService_DeleteNurseValuationItem";
        public const string SystemZhuYuanService_SaveZyNurseValuationItems = "SystemZhuYuanService_SaveZyNurseValuationItems";
    }

    /// <summary>
    /// Dictionary group codes of the local cache (HisLocalCacheUtil.LoadGroupData) read by the surgery
    /// pages; the groups are server data, each code is its name.
    /// </summary>
    public static class DicConstant
    {
        public const string SS_LEV = "SS_LEV";
        public const string SS_TYP = "SS_TYP";
        public const string SS_DANGER = "SS_DANGER";
        public const string SS_MZFF = "SS_MZFF";
        public const string SS_QKDJ = "SS_QKDJ";
        public const string SF = "SF";
        public const string SS_SX_LX = "SS_SX_LX";
        public const string SS_RH = "SS_RH";
        public const string SS_CR = "SS_CR";
    }

    /// <summary>
    /// Department attribute codes (HisLocalCacheUtil.DeptDatasByAttr).
    /// </summary>
    public static class DicHosContant
    {
        public const string HIS_DEP_ATTR_HOS = "HIS_DEP_ATTR_HOS";
    }

    /// <summary>
    /// The same dictionary groups under the names the surgery list uses.
    /// </summary>
    public static class Dicts
    {
        public static readonly string Sex = RenneZa.His.Common.Md.SysXmlConstant.Xml_Patient_Sex;
        public const string SurgeryLevel = DicConstant.SS_LEV;
    }

    /// <summary>
    /// A yes/no flag as the services take it in text: "1" yes, "0" no (the code's convention for
    /// switches, as in "1".Equals(HisModule.HisParam(...))).
    /// </summary>
    public static class Enable
    {
        public const string 是 = "1";
        public const string 否 = "0";
    }
}
