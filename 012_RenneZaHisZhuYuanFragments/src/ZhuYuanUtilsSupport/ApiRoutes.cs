namespace RenneZa.His.Common.Util
{
    /// <summary>
    /// Routes of the inpatient order and register services that ZhuYuanUtils calls. The server's
    /// route table is not in the source: each route is sent under its own name.
    /// </summary>
    public static class HisApi
    {
        public const string ZhuYuan_YiZhu_GetPatientYiZhus = "ZhuYuan_YiZhu_GetPatientYiZhus";
        public const string Api_ZV2_yzmodels_getById = "Api_ZV2_yzmodels_getById";
        public const string Api_Zv2_ZhuYuan_CreateYzSheets = "Api_Zv2_ZhuYuan_CreateYzSheets";
        public const string Api_V2_ZhuYuan_ZySearch = "Api_V2_ZhuYuan_ZySearch";
    }

    /// <summary>
    /// Routes of the nursing print service (order lists and the babies of a register).
    /// </summary>
    public static class ApiUrl
    {
        public const string HLPrint_QueryYzListByFyg = "HLPrint_QueryYzListByFyg";
        public const string HLPrint_QueryBabyList = "HLPrint_QueryBabyList";
        public const string HLPrint_QueryYzRecordList = "HLPrint_QueryYzRecordList";
    }

    /// <summary>
    /// Keys of the V2 answers.
    /// </summary>
    public static class V
    {
        /// <summary>The answer's field holding the rows (as the other V2 list calls read it).</summary>
        public const string V2_DataKeys_Datas = "Datas";
    }

    /// <summary>
    /// 医嘱项目计算类型: its name is what ZyYzInfo.YzXmJsCode carries.
    /// </summary>
    public enum YiZhuType
    {
        长期医嘱,
    }
}
