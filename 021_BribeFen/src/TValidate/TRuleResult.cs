/*
 * Records the outcome of one rule run for one record: the rule, the context, the value read, the
 * pass flag and a message. New is the factory that rules such as BooleanRule call. It expands the
 * rule's Tip template only on failure, so passing results carry an empty tip. Field and _order are
 * derived from the context's field rule.
 */
using System;
using System.Collections.Generic;

namespace BribeFen.TValidate
{
    /// <summary>
    /// 规则验证结果
    /// </summary>
    public class TRuleResult<T> where T : IDictionary<string, object>
    {
        /// <summary>
        /// 提示信息
        /// </summary>
        private string _Tip;
        /// <summary>
        /// 目标规则
        /// </summary>
        private BribeFen.TValidate.TRuleBase _Rule;
        /// <summary>
        /// 是否通过规则验证
        /// </summary>
        private bool _IsPass;
        /// <summary>
        /// 字段数据
        /// </summary>
        private object _FieldData;
        /// <summary>
        /// 校验执行的上下文
        /// </summary>
        private TRuleContext<T> _Context;

        public static TRuleResult<T> New(BribeFen.TValidate.TRuleBase rule,
            TRuleContext<T> context,
            object data,
            bool validatePass)
        {
            var fieldRule = context.FieldRule;
            // The tip starts as "" rather than null, so a passing result, or a rule without a tip,
            // yields an empty string.
            string tip = "";
            if (!validatePass && !string.IsNullOrEmpty(rule.Tip))
            {
                var vars = new Dictionary<string, string>();
                // The placeholder named field_data is given the field's name, not its data.
                vars.Add("field_data", fieldRule.FieldName);
                vars.Add("field_path", fieldRule.FieldPath);
                // Row numbers are 1-based: DataIndex 2 gives "3". With the Tip "{field_path} on
                // row {row_number}" and the path "a.b", the text becomes "a.b on row 3".
                vars.Add("row_number", (context.DataIndex + 1).ToString());
                tip = rule.Tip;
                foreach (var item in vars)
                {
                    // Every occurrence of each placeholder is replaced; any other braced text
                    // stays as written.
                    tip = tip.Replace("{" + item.Key + "}", item.Value);
                }
            }
            // The data is stored as given, so a failed result can hold null, as when BooleanRule
            // cannot read or parse the field.
            return new TRuleResult<T>() { Context = context, FieldData = data, IsPass = validatePass, Tip = tip, Rule = rule };
        }
        /// <summary>
        /// 提示信息
        /// </summary>
        public string Tip
        {
            get
            {
                return this._Tip;
            }
            set
            {
                this._Tip = value;
            }
        }
        /// <summary>
        /// 目标规则
        /// </summary>
        public BribeFen.TValidate.TRuleBase Rule
        {
            get
            {
                return this._Rule;
            }
            set
            {
                this._Rule = value;
            }
        }

        /// <summary>
        /// 是否通过规则验证
        /// </summary>
        public bool IsPass
        {
            get
            {
                return this._IsPass;
            }
            set
            {
                this._IsPass = value;
            }
        }
        /// <summary>
        /// 字段数据
        /// </summary>
        public object FieldData
        {
            get
            {
                return this._FieldData;
            }
            set
            {
                this._FieldData = value;
            }
        }

        /// <summary>
        /// 校验的字段路径 (the field rule's path)
        /// </summary>
        public string Field => this._Context?.FieldRule?.FieldPath;

        /// <summary>
        /// 字段规则的序号 (the field rule's index; 0 without one), the order results are shown in
        /// </summary>
        public int _order => this._Context?.FieldRule?.Index ?? 0;

        /// <summary>
        /// 校验执行的上下文
        /// </summary>
        public TRuleContext<T> Context
        {
            get
            {
                return this._Context;
            }
            set
            {
                this._Context = value;
            }
        }
    }
}
