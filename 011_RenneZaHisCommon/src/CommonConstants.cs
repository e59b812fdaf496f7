using RenneZa.His.Common.Util;

namespace RenneZa.His.Common
{
    /// <summary>
    /// 通用提示文字
    /// </summary>
    public static class CommonConstant
    {
        public static readonly string SAVE_SUCCESS = "保存成功";
    }

    /// <summary>
    /// 报表查询页面参数名
    /// </summary>
    public static class QueryParamConst
    {
        /// <summary>报表模板ID（页面参数 pageId）</summary>
        public static readonly string Id = "pageId";
    }

    /// <summary>
    /// 程序级常量
    /// </summary>
    public static class MyApplication
    {
        /// <summary>医院专用报表：代码末尾以此分隔后接医院编码</summary>
        public static readonly string HOSPITAL_SEPARATOR = "@";
        /// <summary>医院专用报表：名称与医院名称之间的分隔</summary>
        public static readonly string HOSPITAL_NAME_SEPARATOR = "-";
    }

    /// <summary>
    /// 打印模板（报表ID 在本地设置中配置）
    /// </summary>
    public static class Templates
    {
        /// <summary>预约单</summary>
        public static string Yuyue => HisConfiguration.GetConfig("ReportTemplate_Yuyue", "");
    }

    /// <summary>
    /// 云端接口读取密钥：在本地设置中配置，不在程序中保存
    /// </summary>
    public static class CloudCloseUtil
    {
        public static string READ_SECRET => HisConfiguration.GetConfig("CloudReadSecret", "");
    }
}
