/*
 * Describes one record tied to a doctor, a patient and an order item, carrying an old and a new
 * price, stored as a property bag on DictionaryModel. Every accessor passes nameof of its own
 * property as the key into the base store. The storage key and, by default, the Json.NET name both
 * follow the property name, so renaming a property changes both at once.
 */
namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Prices are kept as strings, so no numeric parsing or rounding happens here and any text is
    /// accepted. OptType is a plain int with no range check, so values outside the documented set
    /// pass through unchanged. YzDate is a non-nullable DateTime read with GetDateTime. CreateDate
    /// is nullable and read with an as cast, which yields null when the stored object is not a
    /// boxed DateTime.
    /// </summary>
    public class GyFareChargeRecord : Common.Model.DictionaryModel
    {
        /// <summary>
        /// //表ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Id { get => this.GetString(nameof(this.Id)); set => this.SetValue(value, nameof(this.Id)); }
        /// <summary>
        /// //医院ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string HospitalCode { get => this.GetString(nameof(this.HospitalCode)); set => this.SetValue(value, nameof(this.HospitalCode)); }
        /// <summary>
        /// 医生ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long DoctorId { get => this.GetLong(nameof(this.DoctorId)); set => this.SetValue(value, nameof(this.DoctorId)); }
        /// <summary>
        /// 操作类型 0新增 1更新 2删除
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int OptType { get => this.GetInt(nameof(this.OptType)); set => this.SetValue(value, nameof(this.OptType)); }
        /// <summary>
        /// //病人ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string PatientCode { get => this.GetString(nameof(this.PatientCode)); set => this.SetValue(value, nameof(this.PatientCode)); }
        /// <summary>
        /// //医嘱ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string YzCode { get => this.GetString(nameof(this.YzCode)); set => this.SetValue(value, nameof(this.YzCode)); }
        /// <summary>
        /// //医嘱名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string YzName { get => this.GetString(nameof(this.YzName)); set => this.SetValue(value, nameof(this.YzName)); }
        /// <summary>
        /// 医嘱执行日期
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(Common.Converter.JavaDateTimeConvert))]
        public System.DateTime YzDate { get => this.GetDateTime(nameof(this.YzDate)); set => this.SetValue(value, nameof(this.YzDate)); }
        /// <summary>
        /// 医嘱类型
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string YzType { get => this.GetString(nameof(this.YzType)); set => this.SetValue(value, nameof(this.YzType)); }
        /// <summary>
        /// 项目编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Code { get => this.GetString(nameof(this.Code)); set => this.SetValue(value, nameof(this.Code)); }
        /// <summary>
        /// 项目名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Name { get => this.GetString(nameof(this.Name)); set => this.SetValue(value, nameof(this.Name)); }
        /// <summary>
        /// 旧价格
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string OldPrice { get => this.GetString(nameof(this.OldPrice)); set => this.SetValue(value, nameof(this.OldPrice)); }
        /// <summary>
        /// 新价格
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string NewPrice { get => this.GetString(nameof(this.NewPrice)); set => this.SetValue(value, nameof(this.NewPrice)); }
        /// <summary>
        /// ////创建日期
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(Common.Converter.JavaDateTimeConvert))]
        public System.DateTime? CreateDate { get => this.GetValue(nameof(this.CreateDate)) as System.DateTime?; set => this.SetValue(value, nameof(this.CreateDate)); }

        /// <summary>
        /// Parameterless constructor used when Json.NET or other generic code builds an instance.
        /// It assigns nothing, so each property starts with whatever the base class returns for a
        /// key that was never set.
        /// </summary>
        public GyFareChargeRecord() { }
    }
}
