namespace RenneZa.His.YaoFang.Properties
{
    /// <summary>
    /// 药房界面文字
    /// </summary>
    public static class Resources
    {
        public static string TipTitle => "提示";
        public static string MsgNoSelectLog => "请先选择一条记录";
        public static string ERROR_HOSPITAL_ADMIN => "只允许非系统管理员操作";
        public static string ERROR_DATA_NOT_FOUND => "未查询到药房信息";
        public static string MSG_QUERYING => "正在查询...";
        public static string MSG_QUERY_FAIL => "查询失败：";
        public static string TIP_CHOICE_YAOFANG => "请选择药房";
        public static string TIP_BEHOSP_SEND_FOUND_DATA => "共查询到";
        public static string TIP_BEHOSP_SEND_DETAIL => "条退药明细";
        public static string TIP_TRACING_QUERY_BACK_DRUG_DETAIL => "退药审核已提交";
    }
}
