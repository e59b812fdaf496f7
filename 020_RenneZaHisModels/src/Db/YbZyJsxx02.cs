/*
 * Holds one dose-count record for insurance settlement as a property bag with no fields of its
 * own: each property forwards to the DictionaryModel base. Reads go through a typed getter
 * (GetString, GetLong, GetInt, GetDecimal or GetValue) with a lowercase-initial key, and writes go
 * through SetValue with that same key. Every property carries [JsonProperty] for Newtonsoft.Json,
 * and IsShow also passes through JavaBoolConvert. IsShow unboxes the raw GetValue result, so it
 * yields null when that result is null and throws InvalidCastException if the stored object is not
 * a bool.
 */
namespace RenneZa.His.Models.Db
{
	using RenneZa.Common.Model;
	using Newtonsoft.Json;
	using RenneZa.Common.Converter;

	/// <summary>
	/// 中药剂数信息02
	/// </summary>
    public class YbZyJsxx02 : DictionaryModel
    {
		/// <summary>
		/// 住院流水号
		/// </summary>
		[JsonProperty]
		public string Zylsh { get { return GetString("zylsh"); } set { SetValue(value, "zylsh"); } }
		/// <summary>
		/// 定点医疗机构编号(必填)
		/// </summary>
		[JsonProperty]
		public string HospitalCode { get { return GetString("hospitalCode"); } set { SetValue(value, "hospitalCode"); } }
		/// <summary>
		/// 中心下发的个人编码(必填)
		/// </summary>
		[JsonProperty]
		public string Grbm { get { return GetString("grbm"); } set { SetValue(value, "grbm"); } }
		/// <summary>
		/// 医疗类别(必填)
		/// </summary>
		[JsonProperty]
		public string YlType { get { return GetString("ylType"); } set { SetValue(value, "ylType"); } }
		/// <summary>
		/// 医保结算流水号
		/// </summary>
		[JsonProperty]
		public string YbJslsh { get { return GetString("ybJslsh"); } set { SetValue(value, "ybJslsh"); } }
		/// <summary>
		/// 医保登记流水号
		/// </summary>
		[JsonProperty]
		public string YbDjlsh { get { return GetString("ybDjlsh"); } set { SetValue(value, "ybDjlsh"); } }
		/// <summary>
		/// 中药剂数项目编码遵循数据规范（必填）
		/// </summary>
		[JsonProperty]
		public string Code { get { return GetString("code"); } set { SetValue(value, "code"); } }
		/// <summary>
		/// 中药剂数项目名称遵循数据规范(必填)
		/// </summary>
		[JsonProperty]
		public string Name { get { return GetString("name"); } set { SetValue(value, "name"); } }
		/// <summary>
		/// 剂数值(必填)
		/// </summary>
		[JsonProperty]
		public string Value { get { return GetString("value"); } set { SetValue(value, "value"); } }
		/// <summary>
		/// 剂数值指标(必填)
		/// </summary>
		[JsonProperty]
		public string ValueCode { get { return GetString("valueCode"); } set { SetValue(value, "valueCode"); } }
		/// <summary>
		/// 中药剂数分组编号 默认值:J
		/// </summary>
		[JsonProperty]
		public string GroupId { get { return GetString("groupId"); } set { SetValue(value, "groupId"); } }
		/// <summary>
		/// 中药剂数分组名称 默认值:总体情况
		/// </summary>
		[JsonProperty]
		public string GroupName { get { return GetString("groupName"); } set { SetValue(value, "groupName"); } }
		/// <summary>
		/// 剂数项目显示名称
		/// </summary>
		[JsonProperty]
		public string ShowName { get { return GetString("showName"); } set { SetValue(value, "showName"); } }
		/// <summary>
		/// 是否展示
		/// </summary>
		[JsonConverter(typeof(JavaBoolConvert))]
		[JsonProperty]
		public bool? IsShow { get { return (bool?)GetValue("isShow"); } set { SetValue(value, "isShow"); } }
		/// <summary>
		/// 医院结算流水号
		/// </summary>
		[JsonProperty]
		public long HisJslsh { get { return GetLong("hisJslsh"); } set { SetValue(value, "hisJslsh"); } }
		
        /// <summary>
        /// The public parameterless constructor lets callers write new YbZyJsxx02(). It also lets
        /// Newtonsoft.Json create the object before it assigns the [JsonProperty] members during
        /// deserialization.
        /// </summary>
        public YbZyJsxx02()
        {
			// InitProperty runs before the constructor returns, so whatever setup the base class
			// does there is in place before any getter or setter below is first used.
			InitProperty();
        }

        /// <summary>
        /// ValueNo is the only property here that calls GetInt and SetValue without a key string.
        /// The entry it reads and writes is chosen by the base class's keyless overloads, not by a
        /// literal key as with the other properties.
        /// </summary>
        [JsonProperty]
        public int ValueNo { get => GetInt(); set => SetValue(value); }

        /// <summary>
        /// 单据类型 (1 / -1)
        /// </summary>
        [JsonProperty]
        public int Djlx { get { return GetInt("djlx"); } set { SetValue(value, "djlx"); } }

        /// <summary>
        /// 医保范围金额
        /// </summary>
        [JsonProperty]
        public decimal Ybfdje { get { return GetDecimal("ybfdje"); } set { SetValue(value, "ybfdje"); } }

        /// <summary>
        /// 项目医审类型
        /// </summary>
        [JsonProperty]
        public string Xmyslx { get { return GetString("xmyslx"); } set { SetValue(value, "xmyslx"); } }

        /// <summary>
        /// 金额
        /// </summary>
        [JsonProperty]
        public decimal Je { get { return GetDecimal("je"); } set { SetValue(value, "je"); } }

        /// <summary>
        /// 类型
        /// </summary>
        [JsonProperty]
        public string Lx { get { return GetString("lx"); } set { SetValue(value, "lx"); } }

        /// <summary>
        /// 费用名称
        /// </summary>
        [JsonProperty]
        public string Fymc { get { return GetString("fymc"); } set { SetValue(value, "fymc"); } }

        /// <summary>
        /// 医疗服务代码
        /// </summary>
        [JsonProperty]
        public string Ylfwdm { get { return GetString("ylfwdm"); } set { SetValue(value, "ylfwdm"); } }
    }
}
