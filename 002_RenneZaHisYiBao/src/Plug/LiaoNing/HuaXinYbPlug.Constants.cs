using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    /// <summary>
    /// Constant holders the HuaXinYbPlug pieces of other versions use and that stand in no piece
    /// (written from their callers).
    /// </summary>
    public partial class HuaXinYbPlug
    {
        /// <summary>
        /// Flag values of the outpatient registration (HuaXinYbPlug.MenZhenDengJi); the centre's code table is not in the program, so each holds its own name (this build's choice).
        /// </summary>
        private static class StaticSet
        {
            public const string C01 = "C01";
            public const string Y = "Y";
            public const string N = "N";
        }

        /// <summary>
        /// Yes/no values of the outpatient settlement (HuaXinYbPlug.MenZhenJieSuan); each holds its own name (this build's choice).
        /// </summary>
        private static class YesNo
        {
            public const string Yes = "Yes";
            public const string No = "No";
        }

        /// <summary>
        /// Service codes of the outpatient settlement (HuaXinYbPlug.MenZhenJieSuan); each holds its own name (this build's choice).
        /// </summary>
        private static class HosOp
        {
            public const string T20_ShuRuLeiSuoYi = "T20_ShuRuLeiSuoYi";
            public const string T20_YuJieSuanYiLiao = "T20_YuJieSuanYiLiao";
            public const string T21_MaiChuFang2 = "T21_MaiChuFang2";
            public const string T22_YLFXFJSSJSC = "T22_YLFXFJSSJSC";
            public const string T22_YLFXJSJSC = "T22_YLFXJSJSC";
        }

        /// <summary>
        /// Names the outpatient settlement's calls are logged under; each holds its own name.
        /// </summary>
        private static class YbServices
        {
            public const string MedMgtService = "MedMgtService";
            public const string YuJieSuanService = "YuJieSuanService";
        }

        /// <summary>
        /// Registration type and reversed status of a reconciliation row (HuaXinYbPlug.OnDuiZhangJieSuanRefundCommand); each holds its own name (this build's choice).
        /// </summary>
        private static class DelSaleHead
        {
            public const string B1 = "B1";
            public const string C2 = "C2";
        }

        /// <summary>
        /// Keys of the settlement-list query (HuaXinYbPlug.QueryUpdateCaseCostDetail): the request's input key and the reply's sections, named as YBUploadCostDetailQueryResult names them (lower case).
        /// </summary>
        private static class DictionaryKey
        {
            public const string input = "input";
            public const string setlInfo = "setlinfo";
            public const string payInfo = "payinfo";
            public const string opspDiseInfo = "opspdiseinfo";
            public const string DiseInfo = "diseinfo";
            public const string iteminfo = "iteminfo";
            public const string icuInfo = "icuinfo";
            public const string bldInfo = "bldinfo";
        }

        /// <summary>
        /// Service code of the settlement-list query (HuaXinYbPlug.QueryUpdateCaseCostDetail); it holds its own name (this build's choice).
        /// </summary>
        private static class DataType
        {
            public const string HospFee_Upload = "HospFee_Upload";
        }

        /// <summary>
        /// Name the settlement-list query is logged under; it holds its own name.
        /// </summary>
        private static class ServiceDataType
        {
            public const string CaseTransFee = "CaseTransFee";
        }

        /// <summary>
        /// The catalogue download's row log (HuaXinYbPlug.CallMuLuApi): each row goes to the plug-in's log.
        /// </summary>
        private static class Clinic
        {
            public static void WriteToLog(string text)
            {
                YBLogger.Log(ID, "目录下载", text, "");
            }
        }

        /// <summary>
        /// Text of the messages of the cost upload (HuaXinYbPlug.UploadCostDetail): the program has one language,
        /// so a text is returned as written.
        /// </summary>
        private static class Lang
        {
            public static string str(string text)
            {
                return text;
            }
        }

        /// <summary>
        /// Keys of the case upload's insurance properties (HuaXinYbPlug.UploadCaseCostDetail); each holds its own name.
        /// </summary>
        private static class YbProperty
        {
            public const string CESHI_124 = "CESHI_124";
        }

        /// <summary>
        /// A case flag read as a yes/no (HuaXinYbPlug.UploadCaseCostDetail's main and complication flags): "1" or
        /// "true" is yes, any other text no, a missing flag null.
        /// </summary>
        private static bool? parseBool(object value)
        {
            if (value == null) return null;
            string text = value.ToString().Trim();
            return "1".Equals(text) || "true".Equals(text, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
