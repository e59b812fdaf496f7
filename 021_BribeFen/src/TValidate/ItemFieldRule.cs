/*
 * Wraps one field rule so it can run against a single array element: Create reads the tip and the
 * nested field rule from JSON, and Run validates the given context with that field rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BribeFen.TValidate
{
    /// <summary>
    /// 子字段规则
    /// </summary>
    public class ItemFieldRule : TRuleBase 
    {
        public override TRuleResult<T> Run<T>(TRuleContext<T> context)
        {
            List<TRuleResult<T>> fr = this.Field.Validate(context);

            List<TRuleResult<T>> err = fr.FindAll(r => !r.IsPass);

            // All field results are returned, passing ones too; the rule passes when none fail,
            // including when there are no results.
            return TRuleResult<T>.New(this, context, fr, err.Count <= 0);
        }

        #region JSON

        /// <summary>
        /// 字段规则
        /// </summary>
        [JsonProperty("field")]
        public TFieldRule Field
        {
            get { return (TFieldRule)GetValue("field"); }
            set { SetValue(value, "field"); }
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="context"></param>
        /// <param name="fRule"></param>
        /// <returns></returns>
        public static ItemFieldRule Create(TRuleValidation context, JObject fRule)
        {
            ItemFieldRule rule = new ItemFieldRule();
            // A missing tip leaves Tip null.
            rule.Tip = fRule.Value<string>("tip");

            JObject jTRule = fRule.Value<JObject>("field");

            // 处理field对象
            rule.Field = TFieldRule.Create(context, jTRule);


            return rule;
        }
        #endregion
    }
}
