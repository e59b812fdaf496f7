/*
 * Describes one examine project record as a set of properties, each of which reads and writes
 * through the inherited GetString or GetInt and SetValue, using its own property name as the key,
 * so the values live in the base model rather than in backing fields. Every property carries
 * JsonProperty, so Newtonsoft.Json includes it when serializing. Several numeric-looking values,
 * such as Charge, MinValue, MaxValue and Precision, are typed as string and marked IntTypeValue.
 * Only RefMinValue and RefMaxValue have custom setters: they also fill MinValue or MaxValue while
 * those are still empty, so the order of assignment decides which value survives.
 */
using Newtonsoft.Json;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 检验项目
    /// </summary>
    public class DbExamineProject : DbAttributeBaseModel
    {
        /// <summary>
        /// 主键
        /// </summary> 
        [JsonProperty]
        public string Id { get => GetString("Id"); set => SetValue(value, "Id"); }

        /// <summary>
        /// 项目名称
        /// </summary> 
        [JsonProperty]
        public string ProjectName { get => GetString("ProjectName"); set => SetValue(value, "ProjectName"); }


        /// <summary>
        ///英文名称
        /// </summary> 
        [JsonProperty]
        public string EnName { get => GetString("EnName"); set => SetValue(value, "EnName"); }


        /// <summary>
        /// 通道名称
        /// </summary>
        [JsonProperty]
        public string ChannelName { get => GetString("ChannelName"); set => SetValue(value, "ChannelName"); }


        /// <summary>
        /// 收费金额
        /// </summary>
        [JsonProperty]
        [IntTypeValue]
        public string Charge { get => GetString("Charge"); set => SetValue(value, "Charge"); }


        /// <summary>
        /// 取结果的方法
        /// </summary>
        [JsonProperty]
        public string TestFunction { get => GetString("TestFunction"); set => SetValue(value, "TestFunction"); }

        /// <summary>
        /// 结果类型1定性结果、2定量结果
        /// </summary>
        [JsonProperty]
        public int ResultType { get => GetInt("ResultType"); set => SetValue(value, "ResultType"); }

        /// <summary>
        /// 取值范围 比如可含有基本符号，大于(>),小于(<),范围(-),定性文本(阴性-,阳性+) ,枚举 比如 结果为(+)或者(-)，请使用(+,-) 区分
        /// </summary>
        [JsonProperty]
        public string ValueRange { get => GetString("ValueRange"); set => SetValue(value, "ValueRange"); }

        /// <summary>
        /// 默认值（正常设置）
        /// </summary>
        [JsonProperty]
        public string DefaultValue { get => GetString("DefaultValue"); set => SetValue(value, "DefaultValue"); }


        /// <summary>
        /// 最小值
        /// </summary>
        [IntTypeValue]
        [JsonProperty]
        public string MinValue { get => GetString("MinValue"); set => SetValue(value, "MinValue"); }


        /// <summary>
        /// 最大值
        /// </summary>
        [JsonProperty]
        [IntTypeValue]
        public string MaxValue { get => GetString("MaxValue"); set => SetValue(value, "MaxValue"); }


        /// <summary>
        ///参考最小值
        /// </summary>
        [IntTypeValue]
        [JsonProperty]
        public string RefMinValue
        {
            get => GetString("RefMinValue"); set
            {
                // The reference minimum is stored under its own key before MinValue is looked at,
                // so RefMinValue keeps the assigned value whatever MinValue holds.
                SetValue(value, "RefMinValue");
                // MinValue is seeded only when it is null or empty; once it holds any text,
                // including whitespace, later RefMinValue assignments leave it alone. Example:
                // with MinValue empty, setting RefMinValue to "3.5" also sets MinValue to "3.5",
                // and setting RefMinValue to "4" afterwards keeps MinValue at "3.5".
                if (string.IsNullOrEmpty(this.MinValue))
                {
                    // The copy goes through the MinValue setter, so it lands under the "MinValue"
                    // key. A later direct assignment to MinValue replaces it, and assigning a
                    // non-empty MinValue before RefMinValue means no copy is made.
                    this.MinValue = value;
                }
            }
        }


        /// <summary>
        /// 参考最大值
        /// </summary>
        [IntTypeValue]
        [JsonProperty]
        public string RefMaxValue
        {
            // Mirrors RefMinValue for the upper bound: the reference maximum is always stored, and
            // MaxValue is filled from it only while MaxValue is still null or empty.
            get => GetString("RefMaxValue"); set
            {
                SetValue(value, "RefMaxValue");
                // Example: with MaxValue empty, setting RefMaxValue to "10" gives MaxValue "10";
                // if MaxValue already held "12", it stays "12" and only RefMaxValue becomes "10".
                if (string.IsNullOrEmpty(this.MaxValue))
                {
                    // Assigning null or an empty string to RefMaxValue while MaxValue is empty
                    // copies that same empty value, so MaxValue stays empty.
                    this.MaxValue = value;
                }
            }
        }


        /// <summary>
        /// 参考值下限
        /// </summary>
        [JsonProperty]
        public string RefLow { get => GetString("RefLow"); set => SetValue(value, "RefLow"); }


        /// <summary>
        /// 参考值上限
        /// </summary>
        [JsonProperty]
        public string RefHigh { get => GetString("RefHigh"); set => SetValue(value, "RefHigh"); }


        /// <summary>
        /// 值描述
        /// </summary>
        [JsonProperty]
        public string ValueDescription { get => GetString("ValueDescription"); set => SetValue(value, "ValueDescription"); }

        /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty]
        public string Unit { get => GetString("Unit"); set => SetValue(value, "Unit"); }

        /// <summary>
        /// 保留小数点
        /// </summary>
        [IntTypeValue]
        [JsonProperty]
        public string Precision { get => GetString("Precision"); set => SetValue(value, "Precision"); }

        /// <summary>
        /// 是否可以计算
        /// </summary>
        [JsonProperty]
        public int IsCalc { get => GetInt("IsCalc"); set => SetValue(value, "IsCalc"); }

        /// <summary>
        /// 计算公式
        /// </summary>
        [JsonProperty]
        public string CalcFormula { get => GetString("CalcFormula"); set => SetValue(value, "CalcFormula"); }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark { get => GetString("Remark"); set => SetValue(value, "Remark"); }

        /// <summary>
        /// HospitalCode, PyCode, WbCode and IsUse have no summaries and follow the same keyed
        /// pattern. IsUse, like ResultType, IsCalc, OrderNo and HrProject, is an int read through
        /// GetInt rather than a string.
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get => GetString("HospitalCode"); set => SetValue(value, "HospitalCode"); }
        [JsonProperty]
        public string PyCode { get => GetString("PyCode"); set => SetValue(value, "PyCode"); }
        [JsonProperty]
        public string WbCode { get => GetString("WbCode"); set => SetValue(value, "WbCode"); }
        [JsonProperty]
        public int IsUse { get => GetInt("IsUse"); set => SetValue(value, "IsUse"); }

        /// <summary>
        /// 系统检验项目
        /// </summary>
        [JsonProperty]
        public string SysProjectId { get => GetString("SysProjectId"); set => SetValue(value, "SysProjectId"); }

        /// <summary>
        /// 显示顺序号
        /// </summary>
        [JsonProperty]
        public int OrderNo { get => GetInt("OrderNo"); set => SetValue(value, "OrderNo"); }


        /// <summary>
        /// 是否弃审
        /// </summary>
        [IntTypeValue]
        [JsonProperty]
        public string IsApprove { get => GetString("IsApprove"); set => SetValue(value, "IsApprove"); }


        /// <summary>
        /// 高敏标记 有值为1
        /// </summary>
        [JsonProperty]
        public int HrProject { get => GetInt("HrProject"); set => SetValue(value, "HrProject"); }


        /// <summary>
        /// 高敏编码
        /// </summary>
        [JsonProperty]
        public string HrProjectCode { get => GetString("HrProjectCode"); set => SetValue(value, "HrProjectCode"); }

    }
}
