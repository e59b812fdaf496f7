using Dapper.Contrib.Extensions;

namespace RenneZa.His.MenZhen.Models
{
    /// <summary>
    /// Dapper.Contrib maps this class to the EmrFileIndex table, so property names must match its
    /// columns. Nullable IDs read null from empty columns.
    /// </summary>
    [Table(tableName: "EmrFileIndex")]
    public class EmrFileIndex
    {
        /// <summary>
        /// 病历类型管理ID
        /// </summary>
        public int? SortID { get; set; }

        /// <summary>
        /// 病历类型名称
        /// </summary>
        public string SortName { get; set; }
        
        /// <summary>
        /// 病历PDF文件路径
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 病人ID
        /// </summary>
        public string PatientID { get; set; }

        /// <summary>
        /// 就诊ID
        /// </summary>
        public int? VisitID { get; set; }

        /// <summary>
        /// 医师ID
        /// </summary>
        public string DoctorId { get; set; }

        /// <summary>
        /// 医师姓名
        /// </summary>
        public string DoctorName { get; set; }
    }
}
