/*
 * Process-wide static settings for hospital, user and department identity, which any code can read
 * or overwrite.
 */
namespace RenneZa.DocView.Common
{
    /// <summary>
    /// 系统参数配置
    /// </summary>
    public class DocSysParam
    {
        public static string HospitalCode { get; set; }

        public static string HospitalName { get; set; }

        public static long UserId { get; set; }

        public static string UserName { get; set; }

        public static long DepartmentIdInt { get; set; }
    }
}
