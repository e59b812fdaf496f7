namespace RenneZa.His.Common
{
    /// <summary>
    /// HIS 服务地址
    /// </summary>
    public static class ServiceUrlHis
    {
        /// <summary>服务器时间（毫秒）</summary>
        public static readonly string SysDateTime = "/api/v1/Sys/DateTime";
        /// <summary>药品库存，后接具体接口</summary>
        public static readonly string YaopinKucun = "/api/v1/YaopinKucun";
        /// <summary>保存登录/退出日志</summary>
        public static readonly string L_SaveLoginLog = "/api/v1/Log/SaveLoginLog";
    }

    /// <summary>
    /// 应用编码
    /// </summary>
    public static class AppCode
    {
        public static class AppCodes
        {
            /// <summary>文件服务（取服务器时间票据）</summary>
            public static readonly string FileServer = "/api/v1/FileServer";
        }
    }

    /// <summary>
    /// 基础字典分组编码
    /// </summary>
    public static class BaseDictConstant
    {
        /// <summary>性别</summary>
        public static readonly string Xingbie = "XINGBIE";
    }

    /// <summary>
    /// 县区医院编码前缀：医院编码以此开头的医院使用对应的医保编码
    /// </summary>
    public static class HisOtherConstant
    {
        public static readonly string CaiyuanXian = "61";
        public static readonly string NingyuanXian = "620";
        public static readonly string WuyuanXian = "622";
    }

    /// <summary>
    /// 医保区划编码（病人医保编码以此开头即属该区划）
    /// </summary>
    public static class YbCodeConstant
    {
        public static readonly string CaiyuanCode = "61";
        public static readonly string NingyuanCode = "620";
        public static readonly string TongDeCode = "622";
        /// <summary>默认区划</summary>
        public static readonly string XichangCode = "60";
    }

    /// <summary>
    /// 药品医保对照结果
    /// </summary>
    public class ItemMatchModel
    {
        /// <summary>支付类型编码</summary>
        public string ZflxCode { get; set; }
        /// <summary>支付类型名称</summary>
        public string ZflxName { get; set; }
    }
}

namespace RenneZa.His.Common.Enums
{
    /// <summary>
    /// 年龄单位
    /// </summary>
    public enum AgeUnit
    {
        SUI = 1,
        YUE = 2,
        RI = 3
    }
}
