using System;
using System.Text;
using RenneZa.Common.Model;
using Newtonsoft.Json;
namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 日结费用分类
    /// </summary>
    public class GyDayKnotDetailClass : DictionaryModel
    {
         /// <summary>
        /// [必填]序号
        /// </summary>
        [JsonProperty]
        public Int32 SerialNo { set { this.SetValue(value, "SerialNo"); } get { return this.GetInt("SerialNo"); } }
        /// <summary>
        /// [必填]记录种类 A 开销户 B 预交费 C-挂号  D-门诊结算 E-门诊退款 F-发票领用 G发票作废 N-未开销户 
        /// </summary>
        [JsonProperty]
        public String Kind { set { this.SetValue(value, "Kind"); } get { return this.GetString("Kind"); } }

        /// <summary>
        /// [可选]科室组名称
        /// </summary>
        [JsonProperty]
        public String ClassName { set { this.SetValue(value, "ClassName"); } get { return this.GetString("ClassName"); } }

        /// <summary>
        /// [可选]医院编码
        /// </summary>
        [JsonProperty]
        public String HospitalCode { set { this.SetValue(value, "HospitalCode"); } get { return this.GetString("HospitalCode"); } }
        /// <summary>
        /// [必填]科室组费用支出合计
        /// </summary>
        [JsonProperty]
        public Decimal? ClassFare { set { this.SetValue(value, "ClassFare"); } get { return (Decimal?)this.GetValue("ClassFare"); } }

        /// <summary>
        /// [可选]科室组编码
        /// </summary>
        [JsonProperty]
        public String ClassCode { set { this.SetValue(value, "ClassCode"); } get { return this.GetString("ClassCode"); } }

        /// <summary>
        /// [可选]科室类型，1分门诊科室组，2分住院科室组，3分药品组
        /// </summary>
        [JsonProperty]
        public Int32? ClassType { set { this.SetValue(value, "ClassType"); } get { return (Int32?)this.GetValue("ClassType"); } }
            /// <summary>
        /// 构造函数
        /// </summary>
        public GyDayKnotDetailClass()
            : base()
        {
             
        }

    }
}
