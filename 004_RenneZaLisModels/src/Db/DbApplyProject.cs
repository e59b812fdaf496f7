/*
 * Represents one test project on an application bill: its result, reference range, unit,
 * calculation formula and sort numbers. String properties read through GetString and int
 * properties through GetInt. Every property writes through SetValue and is keyed by its own name
 * via nameof. All properties carry JsonProperty, so Json.NET serializes them. Each property is an
 * independent entry, and nothing here ties ResultValue to ResultType, the reference range or
 * IsCalc, so keeping them consistent is up to callers.
 */
using Newtonsoft.Json;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 申请项目
    /// </summary>
    public class DbApplyProject : DbAttributeBaseModel
    {
        /// <summary>
        ///        申请项目ID
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get
            {
                // The getter and setter of a property use the same nameof key, so the compiler
                // guarantees that a value set here is the one this getter looks up.
                return GetString(nameof(Id));
            }
            set
            {
                SetValue(value, nameof(Id));
            }
        }

        /// <summary>
        ///        医院Code
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                return GetString(nameof(HospitalCode));
            }
            set
            {
                SetValue(value, nameof(HospitalCode));
            }
        }

        /// <summary>
        ///        申请组合ID
        /// </summary>
        [JsonProperty]
        public string ApplyCombinationInfoId
        {
            get
            {
                // The key is the string ApplyCombinationInfoId, which is distinct from the
                // CombinationId key used by DbApplyCombinationInfo and DbBarCode.
                return GetString(nameof(ApplyCombinationInfoId));
            }
            set
            {
                SetValue(value, nameof(ApplyCombinationInfoId));
            }
        }

        /// <summary>
        ///        申请单ID
        /// </summary>
        [JsonProperty]
        public string ApplyBillId
        {
            get
            {
                return GetString(nameof(ApplyBillId));
            }
            set
            {
                SetValue(value, nameof(ApplyBillId));
            }
        }

        /// <summary>
        ///        项目ID
        /// </summary>
        [JsonProperty]
        public string ProjectId
        {
            get
            {
                return GetString(nameof(ProjectId));
            }
            set
            {
                SetValue(value, nameof(ProjectId));
            }
        }

        /// <summary>
        ///        项目名称
        /// </summary>
        [JsonProperty]
        public string ProjectName
        {
            get
            {
                return GetString(nameof(ProjectName));
            }
            set
            {
                SetValue(value, nameof(ProjectName));
            }
        }

        /// <summary>
        ///        通道名称
        /// </summary>
        [JsonProperty]
        public string ChannelName
        {
            get
            {
                return GetString(nameof(ChannelName));
            }
            set
            {
                SetValue(value, nameof(ChannelName));
            }
        }

        /// <summary>
        ///        值域
        /// </summary>
        [JsonProperty]
        public string ValueRange
        {
            get
            {
                return GetString(nameof(ValueRange));
            }
            set
            {
                SetValue(value, nameof(ValueRange));
            }
        }

        /// <summary>
        ///        结果类型：整数值 小数值 字符串
        /// </summary>
        [JsonProperty]
        public int ResultType
        {
            get
            {
                // Read through GetInt, so callers get an int code; the summary names three kinds
                // (integer, decimal, string), but this class holds only the number.
                return GetInt(nameof(ResultType));
            }
            set
            {
                // Because the setter receives an int, overload resolution picks at compile time
                // whichever SetValue accepts an int or a wider type.
                SetValue(value, nameof(ResultType));
            }
        }

        /// <summary>
        ///        参考范围-最小值
        /// </summary>
        [IntTypeValue]
        [JsonProperty]
        public string RefMinValue
        {
            get
            {
                // Marked IntTypeValue yet typed string, so callers read and write text and must
                // parse it themselves before any numeric use.
                return GetString(nameof(RefMinValue));
            }
            set
            {
                SetValue(value, nameof(RefMinValue));
            }
        }

        /// <summary>
        ///        参考范围-最大值
        /// </summary>
        [IntTypeValue]
        [JsonProperty]
        public string RefMaxValue
        {
            get
            {
                // This has the same string-with-IntTypeValue form as RefMinValue. Nothing here
                // keeps it at or above RefMinValue, so an inverted pair is stored exactly as
                // given.
                return GetString(nameof(RefMaxValue));
            }
            set
            {
                SetValue(value, nameof(RefMaxValue));
            }
        }

        /// <summary>
        ///        结果值
        /// </summary>
        [JsonProperty]
        public string ResultValue
        {
            get
            {
                // Held as a string whatever ResultType says, so integer and decimal results arrive
                // as text.
                return GetString(nameof(ResultValue));
            }
            set
            {
                SetValue(value, nameof(ResultValue));
            }
        }

        /// <summary>
        ///        结果备注
        /// </summary>
        [JsonProperty]
        public string ResultRemark
        {
            get
            {
                return GetString(nameof(ResultRemark));
            }
            set
            {
                SetValue(value, nameof(ResultRemark));
            }
        }

        /// <summary>
        ///        单位
        /// </summary>
        [JsonProperty]
        public string Unit
        {
            get
            {
                return GetString(nameof(Unit));
            }
            set
            {
                SetValue(value, nameof(Unit));
            }
        }

        /// <summary>
        ///        是否计算
        /// </summary>
        [JsonProperty]
        public int IsCalc
        {
            get
            {
                // An int flag read with GetInt. CalcFormula is a separate entry and is neither
                // cleared nor checked when this flag changes.
                return GetInt(nameof(IsCalc));
            }
            set
            {
                SetValue(value, nameof(IsCalc));
            }
        }

        /// <summary>
        ///        计算公式
        /// </summary>
        [JsonProperty]
        public string CalcFormula
        {
            get
            {
                return GetString(nameof(CalcFormula));
            }
            set
            {
                SetValue(value, nameof(CalcFormula));
            }
        }

        /// <summary>
        ///        组内排序号
        /// </summary>
        [JsonProperty]
        public int GroupOrderNo
        {
            get
            {
                // This is the sort key inside a group and is kept apart from ProjectOrderNo. Both
                // are ints, so ordering by them is numeric rather than textual: 10 sorts after 9,
                // not before it.
                return GetInt(nameof(GroupOrderNo));
            }
            set
            {
                SetValue(value, nameof(GroupOrderNo));
            }
        }

        /// <summary>
        ///        项目排序号
        /// </summary>
        [JsonProperty]
        public int ProjectOrderNo
        {
            get
            {
                return GetInt(nameof(ProjectOrderNo));
            }
            set
            {
                SetValue(value, nameof(ProjectOrderNo));
            }
        }

        /// <summary>
        ///        是否为仪器检验结果
        /// </summary>
        [JsonProperty]
        public int IsEquipmentResult
        {
            get
            {
                // An int flag stored apart from ResultValue, so setting a result does not update
                // it.
                return GetInt(nameof(IsEquipmentResult));
            }
            set
            {
                SetValue(value, nameof(IsEquipmentResult));
            }
        }

        /// <summary>
        ///        申请单编码
        /// </summary>
        [JsonProperty]
        public string ApplyCode
        {
            get
            {
                // Stored as its own entry alongside ApplyBillId; this class does not keep the two
                // in step.
                return GetString(nameof(ApplyCode));
            }
            set
            {
                SetValue(value, nameof(ApplyCode));
            }
        }
    }
}
