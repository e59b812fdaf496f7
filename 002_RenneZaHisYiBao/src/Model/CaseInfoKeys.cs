namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// Keys and settlement fee names the HeiLongJiang cost builder reads (RaldaVioYbCostUpload.BuildInfo). The
    /// first commit shows none of the values: each holds its own name (this build's choice).
    /// </summary>
    public static class CaseInfoKeys
    {
        /// <summary>结算信息里的费用名称（其医疗服务代码存到 JZJXQ 下）</summary>
        public const string YB_JSXX_JZJXQ = "YB_JSXX_JZJXQ";

        /// <summary>费用属性键</summary>
        public const string JZJXQ = "JZJXQ";

        /// <summary>结算信息里的费用名称（其医疗服务代码存到 DNBX 下）</summary>
        public const string YB_JSXX_DNBX = "YB_JSXX_DNBX";

        /// <summary>费用属性键</summary>
        public const string DNBX = "DNBX";
    }
}
