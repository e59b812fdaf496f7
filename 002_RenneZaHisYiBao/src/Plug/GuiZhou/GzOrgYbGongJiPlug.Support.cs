using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// Names the provident-fund pieces use that no part defines (this build's choices): the
    /// centre's field keys and service names hold their own names; the default personal
    /// settlement type is "01", the first of the type map, as the settlement dialog of the other
    /// regions starts.
    /// </summary>
    public partial class GzOrgYbGongJiPlug : GzOrgYbMzYdPlug
    {
        private static class GeRenJieSuanType
        {
            public const string ChengNei样本 = "01";
        }

        private static class PayType
        {
            public const string OUT_TREATMENT = "OUT_TREATMENT";
        }

        private static class YbServiceCode
        {
            public const string city_gongshang_diag_cancel = "city_gongshang_diag_cancel";
            public const string city_gongshang_dzyy_03 = "city_gongshang_dzyy_03";
            public const string city_gongshang_settle_cancel = "city_gongshang_settle_cancel";
            public const string city_gongshang_visit_cancel = "city_gongshang_visit_cancel";
            public const string patient_security_info_query = "patient_security_info_query";
            public const string personal_conName_query = "personal_conName_query";
            public const string province_jiesuanCancel = "province_jiesuanCancel";
        }

        private static class YbServiceName
        {
            public const string visit_jiesuanCancel = "visit_jiesuanCancel";
        }

        private static class YbDict
        {
            public const string CURRENT_MANUAL_NO = "CURRENT_MANUAL_NO";
            public const string aaa027 = "aaa027";
            public const string bbb027 = "bbb027";
            public const string cbajgbm = "cbajgbm";
            public const string cbzchbm = "cbzchbm";
            public const string csrq = "csrq";
            public const string ddh = "ddh";
            public const string grbm = "grbm";
            public const string grzhzf = "grzhzf";
            public const string gzbh = "gzbh";
            public const string input = "input";
            public const string jiezhenJZid = "jiezhenJZid";
            public const string jiezhenZDid = "jiezhenZDid";
            public const string jiezhenid = "jiezhenid";
            public const string jsybh = "jsybh";
            public const string kh = "kh";
            public const string oldjssj = "oldjssj";
            public const string rycode = "rycode";
            public const string ryzt = "ryzt";
            public const string sfzhm = "sfzhm";
            public const string xb = "xb";
            public const string xm = "xm";
            public const string ybCenter = "ybCenter";
            public const string ybGerenCode = "ybGerenCode";
            public const string ybdjlsh = "ybdjlsh";
            public const string ybjslsh = "ybjslsh";
            public const string ybpaytype = "ybpaytype";
            public const string ydjbbm = "ydjbbm";
            public const string ywzchbm = "ywzchbm";
            public const string zd_lx = "zd_lx";
            public const string zd_lx_MZ = "zd_lx_MZ";
        }
    }
}
