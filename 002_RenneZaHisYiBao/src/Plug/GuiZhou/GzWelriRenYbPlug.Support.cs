using RenneZa.His.Common.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// Context keys of the Yinhai outpatient settlement. CallSvr leaves each call's reply under "SZJ_"
    /// (the financial output) and "SZJ_Z_" (the insurance-type output), which RESULT_OUTPUT and
    /// RESULT_REMARK name; the four YIBAO_* keys, where MenZhenJieSuan copies them, hold their own name.
    /// </summary>
    internal static class OUTPUTProperty
    {
        public const string RESULT_OUTPUT = "SZJ_";
        public const string RESULT_REMARK = "SZJ_Z_";
        public const string YIBAO_LIST = "YIBAO_LIST";
        public const string YIBAO_LISTXML = "YIBAO_LISTXML";
        public const string YIBAO_DANJU = "YIBAO_DANJU";
        public const string YIBAO_DANJUXML = "YIBAO_DANJUXML";
    }

    /// <summary>Key of a patient's scan-to-pay order number (its own name).</summary>
    internal static class YIBAOConst
    {
        public const string ScanToPayOrderNo = "ScanToPayOrderNo";
    }

    /// <summary>
    /// The discharge type the discharge dialog opens with: "1" (医嘱离院), the first key of
    /// GzWelriRenYbPlug.ChuYuanTypeMap (this build's choice).
    /// </summary>
    internal static class ChuYuanTypeConst
    {
        public const string BuNingChuYuan = "1";
    }

    /// <summary>Keys of a patient's extra fields the registration sends (each its own name).</summary>
    internal static class YBNameConst
    {
        public const string 入院诊断ICD = "入院诊断ICD";
        public const string 医保医院编码 = "医保医院编码";
        public const string 医院编码 = "医院编码";
        public const string 结算时间 = "结算时间";
    }

    /// <summary>Hospital settings the Yinhai registration sends.</summary>
    internal static class SysConfig
    {
        /// <summary>系统标识 (AKC263), the hospital setting "XiTongBieShi" (empty when unset).</summary>
        public static string XiTongBieShi => HisConfiguration.GetConfig("XiTongBieShi", "");
    }
}

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// Rows of the HIS cost list the baseline reconciliation (YBDuiZhangLocalBaseLine) reads when the
    /// list holds insurance data: day, amounts and case number.
    /// </summary>
    public class HisCostDetailDto
    {
        public string OCCUR_DATE { get; set; }
        public decimal TOTALCOST { get; set; }
        public decimal OWNPAYCOST { get; set; }
        public decimal PAYCASHCOST { get; set; }
        public string CASEHISTORY_NO { get; set; }
    }

    /// <summary>The same rows when the list holds HIS data: day, HIS flow id and amounts.</summary>
    public class HisCostDetailExt
    {
        public string OCCUR_DATE { get; set; }
        public string EXECUTIONID_HIS_FLOW { get; set; }
        public decimal OWNSUM { get; set; }
        public decimal YBALLOWANCESUM { get; set; }
        public decimal OWNSELFSUM { get; set; }
    }

    public sealed partial class GzWelriRenYbPlug
    {
        /// <summary>
        /// Holder of the request text a cost line is written into (closure of the request writer).
        /// </summary>
        private sealed partial class CostLineWriter
        {
            public System.Text.StringBuilder requestBuilder;
        }

        // Keys of the medical reconciliation (.55): the input's data key, the text the calls are
        // logged under, the reply's output key (the national interface's "data"/"output"), and the
        // four transaction codes, each its own code name (this build's choice).
        private const string INFO = "data";
        private const string OUTPUT = "医疗对账";
        private const string OUTPUT_JSON = "output";
        private const string INPT_E2000 = "E2000";
        private const string INPT_E2416 = "E2416";
        private const string INPT_E2001 = "E2001";
        private const string INPT_E2417 = "E2417";

        /// <summary>A HIS row takes part in the reconciliation when its insurance type is the panel's.</summary>
        private bool IsInsuranceTypeMatch(dynamic p)
        {
            // A record with a null insurance type fails the match (as GzOrgYbPlug's CheckInsuranceType).
            return DuiZhangPanelVM.INSUTYPE.Equals(p.INSUTYPE);
        }

        /// <summary>Fills a loaded reconciliation row's display texts (as GzOrgYbPlug's UpdateDynamicState).</summary>
        private void ApplyCheckResult(dynamic p)
        {
            p.StatusText = StringTable.StringLookup.Lookup(804).Equals(p.Status) ? StringTable.StringLookup.Lookup(129544) : StringTable.StringLookup.Lookup(129564);
            p.InsuTypeName = GzOrgYbPlug.GetFieldValueByKey(StringTable.StringLookup.Lookup(131102), p.INSUTYPE);
            p.SettleTypeName = GzOrgYbPlug.GetFieldValueByKey(StringTable.StringLookup.Lookup(129524), p.SettleType);
        }

        private sealed partial class AmountCalculator
        {
            internal static readonly AmountCalculator Instance = new AmountCalculator();
        }
    }
}

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// Service names CallSvr logs and reports a call under (its str_name); each holds its own name
    /// (this build's choice).
    /// </summary>
    internal static class ServerType
    {
        public const string YwTbj = "YwTbj";
    }

    internal static class GZServices
    {
        internal static class MZTCBXH
        {
            internal static class JiZhuYiYuan
            {
                public const string RenYuanXinXiChaXun = "RenYuanXinXiChaXun";
            }
        }
    }
}

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// Codes the cross-region reconciliation query (GzWelriRenYbPlug.GetYiDiDuiZhangData) sends
    /// (this build's choices): the service and transaction names hold their own names.
    /// </summary>
    internal static class GzInsConst
    {
        internal static class YbType
        {
            /// <summary>aka130 of the baseline cost query.</summary>
            public const string ZJMYB_YLJGXZHL = "ZJMYB_YLJGXZHL";
        }

        internal static class YdSvr
        {
            public const string ZJMREP_YLJGXZHL = "ZJMREP_YLJGXZHL";
            public const string FYCXDZ = "FYCXDZ";
        }

        internal static class AppCode
        {
            public const string GH = "GH";
        }
    }

    /// <summary>
    /// source_model of the cross-region reconciliation query: yl_type "02" is 外伤, any other
    /// is 省内外就医 (values this build's choice).
    /// </summary>
    internal enum EnumInsSourceType
    {
        省内外就医 = 1,
        外伤 = 2
    }
}
