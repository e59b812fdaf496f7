/*
 * Holds one drug stock maintenance record as a typed view over the DictionaryModel key store, so
 * the class keeps no fields of its own. Each property reads and writes one snake_case key through
 * the base class getters and SetValue. The JsonProperty attributes expose every property to
 * Newtonsoft.Json, and the two date properties go through JavaDateTimeConvert instead of the
 * default date handling. A getter and its setter must use the same key string, or a value written
 * under one name is not read back.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 库存养护记录
    /// </summary>
    public class YfKcMaintainRecord : DictionaryModel
    {
        /// <summary>
        ///主键
        /// </summary>
        [JsonProperty]
        public string Id
        {
            // The getter and setter share the key "id"; renaming only one side would make the
            // property lose what it wrote.
            get { return GetString("id"); }
            set { SetValue(value, "id"); }
        }

        /// <summary>
        ///医疗机构
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("hospital_code"); }
            set { SetValue(value, "hospital_code"); }
        }

        /// <summary>
        ///药品编号
        /// </summary>
        [JsonProperty]
        public string Code
        {
            get { return GetString("code"); }
            set { SetValue(value, "code"); }
        }

        /// <summary>
        ///出入单号
        /// </summary>
        [JsonProperty]
        public string InBillNo
        {
            get { return GetString("in_bill_no"); }
            set { SetValue(value, "in_bill_no"); }
        }

        /// <summary>
        ///出入流水
        /// </summary>
        [JsonProperty]
        public long KcFlow
        {
            // Read through the typed GetLong helper, so the property is a non-nullable long; what
            // a missing key returns is left to that helper.
            get { return GetLong("kc_flow"); }
            set { SetValue(value, "kc_flow"); }
        }

        /// <summary>
        ///养护日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime MaintainDate
        {
            // Typed through GetDateTime, so this property's type is a plain DateTime and never
            // null; its JSON form comes from JavaDateTimeConvert, as set by the attribute above.
            get { return GetDateTime("maintain_date"); }
            set { SetValue(value, "maintain_date"); }
        }

        /// <summary>
        ///养护人id
        /// </summary>
        [JsonProperty]
        public long MaintainUserId
        {
            get { return GetLong("maintain_user_id"); }
            set { SetValue(value, "maintain_user_id"); }
        }

        /// <summary>
        ///养护人姓名
        /// </summary>
        [JsonProperty]
        public string MaintainUserName
        {
            get { return GetString("maintain_user_name"); }
            set { SetValue(value, "maintain_user_name"); }
        }

        /// <summary>
        ///包装完好
        /// </summary>
        [JsonProperty]
        public string Completeness
        {
            // Completeness, Definition, DamageDegree and PackageColor are all stored as free
            // strings, so no coding of the check results is enforced here.
            get { return GetString("completeness"); }
            set { SetValue(value, "completeness"); }
        }

        /// <summary>
        ///性状正常
        /// </summary>
        [JsonProperty]
        public string Definition
        {
            get { return GetString("definition"); }
            set { SetValue(value, "definition"); }
        }

        /// <summary>
        ///外观质量状况
        /// </summary>
        [JsonProperty]
        public string DamageDegree
        {
            get { return GetString("damage_degree"); }
            set { SetValue(value, "damage_degree"); }
        }

        /// <summary>
        ///颜色变化
        /// </summary>
        [JsonProperty]
        public string PackageColor
        {
            get { return GetString("package_color"); }
            set { SetValue(value, "package_color"); }
        }

        /// <summary>
        ///处理措施
        /// </summary>
        [JsonProperty]
        public string TreatmentMeasures
        {
            // SetValue takes the value first and the key second, the reverse of the order a reader
            // might expect from the getters.
            get { return GetString("treatment_measures"); }
            set { SetValue(value, "treatment_measures"); }
        }

        /// <summary>
        ///创建时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime CreateDate
        {
            // Uses the same converter attribute as MaintainDate, so both dates in the record
            // convert to and from JSON the same way.
            get { return GetDateTime("create_date"); }
            set { SetValue(value, "create_date"); }
        }

    }
}
