namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// Names in the case-upload work config: the work (also its side file and manifest resource
    /// name, see WorkDriverManager.LoadWork) and its two data nodes.
    /// </summary>
    internal static class Wds
    {
        public const string FragmentUploadCaseHomeToYb = "FragmentUploadCaseHomeToYb";
        public const string FragmentNodeListTable = "FragmentNodeListTable";
        public const string FragmentUploadCaseHomeParamTable = "FragmentUploadCaseHomeParamTable";
    }

    /// <summary>
    /// Messages the case upload shows, with the title of its alerts.
    /// </summary>
    internal static class HisErr
    {
        public const string Alert = "操作提示";

        public static readonly HisErrItem YIBAO_KS = new HisErrItem("YIBAO_KS", "病案首页上传参数未配置，请先设置上传参数");
        public static readonly HisErrItem NO_PATIENT = new HisErrItem("NO_PATIENT", "请先选择病人");
    }

    internal sealed class HisErrItem
    {
        public HisErrItem(string errCode, string errMsg)
        {
            ErrCode = errCode;
            ErrMsg = errMsg;
        }

        public string ErrCode { get; }
        public string ErrMsg { get; }
    }

    /// <summary>
    /// The case-home message sent to the insurance centre: the parts around the rows, and what the
    /// signature needs. The signed text is the message with the SIGN_MESSAGE CDATA markers taken
    /// out; HisUtils.Sha1Sign writes the digest as dash-separated hex, and SHA1_REPLACE is the dash.
    /// </summary>
    internal static class HisCase
    {
        public const string HIS_SIGNATURE_STR = "HIS_SIGNATURE";
        public const string CASE_XML_BEGIN = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><REQUEST><SIGN_MESSAGE><![CDATA[<HEAD>";
        public const string CASE_XML_BODY_HOSP_CODE = "</HEAD><BODY>";
        public const string CASE_XML_END = "</ROW></ROWS></BODY>]]></SIGN_MESSAGE></REQUEST>";
        public const string SHA1_REPLACE = "-";
        public const string func_code = "5001";
    }

    /// <summary>
    /// Yes/no values stored in the upload-status rows ("1" uploaded, as the record export writes).
    /// </summary>
    internal static class Db
    {
        public const string YES = "1";
        public const string NO = "0";
    }
}
