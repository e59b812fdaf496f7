using System.Collections.Generic;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// 医保公共格式
    /// </summary>
    public static class YBContact
    {
        /// <summary>
        /// The date-time text every insurance call receives as OptDate.
        /// </summary>
        public const string DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
    }

    /// <summary>
    /// 医保上下文键
    /// </summary>
    public static partial class YBConst
    {
        /// <summary>
        /// Key of the YBContext entry that overrides the plug-in's service address.
        /// </summary>
        public const string URL = "URL";
    }

    /// <summary>
    /// 医保静态数据
    /// </summary>
    public static class YBStaticData
    {
        /// <summary>
        /// Kind of insurance configuration asked for; the value goes to the server as its
        /// mzOrZy argument (1 outpatient, 2 inpatient, as YbTyDjxxConfig.Mzorzy).
        /// </summary>
        public enum ConfTypeCode
        {
            /// <summary>
            /// The input parameters of an inpatient registration.
            /// </summary>
            输入配置参数 = 2,
        }
    }

    /// <summary>
    /// 基础枚举
    /// </summary>
    public static class BaseEnum
    {
        /// <summary>
        /// 门诊/住院: Key is the code the insurance plug-ins read from InputProperty.MzOrZy.
        /// </summary>
        public static class MzOrZy
        {
            public static readonly KeyValuePair<string, string> Mz = new KeyValuePair<string, string>("MZ", "门诊");
        }
    }

    /// <summary>
    /// 单据类型分类
    /// </summary>
    public static class BaseDjlxDefine
    {
        /// <summary>
        /// The BaseDjlx member under which the medical types (医疗类型) are listed.
        /// </summary>
        public const string YiLiaoLeiXing = "医疗类型";
    }
}
