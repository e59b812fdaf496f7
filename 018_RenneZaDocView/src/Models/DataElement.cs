/*
 * Describes one data element as a tree node. It inherits a name, a parent link and tree-state
 * flags from DataElementBase, and adds its own fields: standard and element codes, a type, a
 * remark, a script string with parameters, value bounds, normal-range bounds, decimal digits, a
 * format string, a length and a title. None of the properties here has a field of its own. Each
 * getter and setter goes through the inherited DictionaryModel accessors, using the helper that
 * matches the property's type (GetString, GetDecimal, GetInt, or GetValue for the enum).
 */
namespace RenneZa.DocView.Models
{
    /// <summary>
    /// 数据元
    /// </summary>
    public class DataElement : DataElementBase
    {
        #region 属性

        /// <summary>
        /// 标准号
        /// </summary>
        public string StandardCode
        {
            get => this.GetString();
            set => this.SetValue(value);
        }
        /// <summary>
        /// 数据元代码
        /// </summary>
        public string Code
        {
            get => this.GetString();
            set => this.SetValue(value);
        }
        /// <summary>
        /// 数据元类型
        /// </summary>
        public DataElementTypeEnum Type
        {
            // Type is the only property here read through the generic GetValue with its enum type;
            // the other getters use a per-type helper.
            get => this.GetValue<DataElementTypeEnum>();
            set => this.SetValue(value);
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get => this.GetString();
            set => this.SetValue(value);
        }
        /// <summary>
        /// 取值
        /// </summary>
        public string SQLScript
        {
            get => this.GetString();
            set => this.SetValue(value);
        }
        /// <summary>
        /// 最大值
        /// </summary>
        public decimal Max
        {
            // Max and Min are stored independently, and the setters never compare them, so keeping
            // Min at or below Max is up to whoever assigns them. NormalMin and NormalMax below
            // work the same way.
            get => this.GetDecimal();
            set => this.SetValue(value);
        }
        /// <summary>
        /// 最小值
        /// </summary>
        public decimal Min
        {
            get => this.GetDecimal();
            set => this.SetValue(value);
        }
        /// <summary>
        /// 数值类型小数点保留位数
        /// </summary>
        public int Digits
        {
            get => this.GetInt();
            set => this.SetValue(value);
        }
        /// <summary>
        /// 正常值最大值
        /// </summary>
        public decimal NormalMax
        {
            get => this.GetDecimal();
            set => this.SetValue(value);
        }
        /// <summary>
        /// 正常值最小值
        /// </summary>
        public decimal NormalMin
        {
            get => this.GetDecimal();
            set => this.SetValue(value);
        }
        /// <summary>
        /// 数值格式化
        /// </summary>
        public string Format
        {
            get => this.GetString();
            set => this.SetValue(value);
        }
        /// <summary>
        /// 取值参数
        /// </summary>
        public string SQLScriptParams
        {
            get => this.GetString();
            set => this.SetValue(value);
        }
        /// <summary>
        /// 长度
        /// </summary>
        public int Length
        {
            get => this.GetInt();
            set => this.SetValue(value);
        }
        /// <summary>
        /// 数据元描述
        /// </summary>
        public string Title
        {
            get => this.GetString();
            set => this.SetValue(value);
        }

        #endregion
    }
}
