/*
 * Links a hospital's device (HospitalEquipId) to an extended function (FunctionId), with a remark,
 * a specimen draw type and two settings named FirstQc and ValueChange, all held as strings. Its
 * properties use the same reflection-keyed accessors as the other models, written on single lines,
 * and the constructor calls InitProperty before the object is used.
 */
using System.Reflection;
using Newtonsoft.Json;
using RenneZa.Common;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 设备扩展功能 对象
    /// </summary>
    public class QcEquipFunction : DbAttributeBaseModel
    {
        /// <summary>
        /// Id
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get { return GetString(MethodBase.GetCurrentMethod().GetName()); }
            set { SetValue(value, MethodBase.GetCurrentMethod().GetName()); }
        }

        /// <summary>
        /// HospitalCode
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString(MethodBase.GetCurrentMethod().GetName()); }
            set { SetValue(value, MethodBase.GetCurrentMethod().GetName()); }
        }

        /// <summary>
        /// 设备内码
        /// </summary>
        [JsonProperty]
        public string HospitalEquipId
        {
            // HospitalEquipId and FunctionId are stored as strings; the class does not check that
            // they match any existing device or function record.
            get { return GetString(MethodBase.GetCurrentMethod().GetName()); }
            set { SetValue(value, MethodBase.GetCurrentMethod().GetName()); }
        }

        /// <summary>
        /// 功能id
        /// </summary>
        [JsonProperty]
        public string FunctionId
        {
            get { return GetString(MethodBase.GetCurrentMethod().GetName()); }
            set { SetValue(value, MethodBase.GetCurrentMethod().GetName()); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            get { return GetString(MethodBase.GetCurrentMethod().GetName()); }
            set { SetValue(value, MethodBase.GetCurrentMethod().GetName()); }
        }

        /// <summary>
        /// 提取标本类型
        /// </summary>
        [JsonProperty]
        public string DrawType
        {
            get { return GetString(MethodBase.GetCurrentMethod().GetName()); }
            set { SetValue(value, MethodBase.GetCurrentMethod().GetName()); }
        }

        /// <summary>
        /// FirstQc
        /// </summary>
        [JsonProperty]
        public string FirstQc
        {
            // FirstQc and ValueChange are strings like every other property here, so any flag or
            // number they carry is left for callers to parse.
            get { return GetString(MethodBase.GetCurrentMethod().GetName()); }
            set { SetValue(value, MethodBase.GetCurrentMethod().GetName()); }
        }

        /// <summary>
        /// ValueChange
        /// </summary>
        [JsonProperty]
        public string ValueChange
        {
            get { return GetString(MethodBase.GetCurrentMethod().GetName()); }
            set { SetValue(value, MethodBase.GetCurrentMethod().GetName()); }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public QcEquipFunction()
        {
            // InitProperty runs before the object is returned, so a bare new QcEquipFunction() and
            // a JSON deserialization both have it applied.
            this.InitProperty();
        }
    }
}
