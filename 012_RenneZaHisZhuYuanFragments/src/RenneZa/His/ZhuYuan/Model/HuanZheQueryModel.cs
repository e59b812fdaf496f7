/*
 * Holds one query record as a flat set of settable string properties on top of DictionaryModel,
 * with no logic of its own.
 */
using RenneZa.Common.Model;
using RenneZa.His.ZhuYuan.Model;

namespace RenneZa.His.ZhuYuan.Model
{
    /// <summary>
    /// Declares no constructor or methods, so every property starts as null until a caller sets it.
    /// </summary>
    public class HuanZheQueryModel : DictionaryModel
    {
        public string RegisterID { get; set; }
        public string SickName { get; set; }
        public string SexID { get; set; }
        public string DeptID { get; set; }
        public string DeptName { get; set; }
        /// <summary>
        /// Age is a string, so this class enforces no numeric range or format.
        /// </summary>
        public string Age { get; set; }
        public string SickCode { get; set; }
        public string InThingID { get; set; }
        public string NOWBQ { get; set; }
        public string InDiag { get; set; }
        public string CaseCode { get; set; }
        public string SickStatus { get; set; }
        public string CaseStatus { get; set; }
        public string KZRDoctorID { get; set; }
        public string ZRDoctorID { get; set; }
        public string ZZDoctorID { get; set; }
        public string ZYDoctorID { get; set; }
        public string SXDoctorID { get; set; }
        public string Nurses { get; set; }
        public string CfName { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// InDate and RecDate are plain strings too, so this class neither parses nor validates
        /// dates.
        /// </summary>
        public string InDate { get; set; }
        public string RecDate { get; set; }
        public string SerialNo { get; set; }
        public string OutDeptID { get; set; }
    }
}
