/*
 * Validates one element of an array field. Run reads the list at the field path from the context
 * and picks the element at Index. It then runs the nested FieldRule on that element in a child
 * context that links back to the parent. The rule fails when the field cannot be read or Index is
 * past the end; otherwise it passes only if no nested result fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BribeFen.TValidate
{
    public class ArrayItemRule : TRuleBase
    {
        /// <summary>
        /// 判断
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="context"></param>
        /// <returns></returns>
        public override TRuleResult<T> Run<T>(TRuleContext<T> context)
        {
            // 初始化是否通过
            object fValue = null;
            //获取字段值
            if (!context.TryGetValue(context.FieldRule.FieldPath, "FieldRule.run", out fValue))
            {
                // A field that cannot be read fails the rule with no detail results.
                return TRuleResult<T>.New(this, context, null, false);
            }

            List<T> data = new List<T>((IEnumerable<T>)fValue);

            // An Index at or beyond Count fails the rule; for a three-item list, only 0 to 2 reach
            // the element lookup.
            if (Index >= data.Count)
            {
                return TRuleResult<T>.New(this, context, null, false);
            }
            
            T subItem = data[Index];

            // 创建子链
            TRuleContext<T> newContext = new TRuleContext<T>();
            // The child context carries the element, its position and the whole list, so nested
            // rules can see sibling items and, through PreContext, the outer data.
            newContext.Data = subItem;
            newContext.DataIndex = Index;
            newContext.DataList = data;
            newContext.PreContext = context;

            List<TRuleResult<T>> fieldResults = this.FieldRule.Validate(newContext);

            // Only failing nested results are attached to a failure.
            List<TRuleResult<T>>  errData = fieldResults.FindAll(r => !r.IsPass);
            if (errData.Count > 0)
            {
                return TRuleResult<T>.New(this, context, errData, false);
            }
            else
            {
                return TRuleResult<T>.New(this, context, null, true);
            }
        }

        #region JSON

        /// <summary>
        /// 指定项索引
        /// </summary>
        [JsonProperty("index")]
		public int Index { 
			get{ return GetInt("index");}
			set{ SetValue(value, "index");} 
		}
        /// <summary>
        /// 指定项判断规则
        /// </summary>
        [JsonProperty("field")]
        public TFieldRule FieldRule
        {
            get { return (TFieldRule)GetValue("field"); }
            set { SetValue(value, "field" ); }
        }

        public static ArrayItemRule Create(TRuleValidation context, string json)
        {
            // 修正ArrayRule嵌套问题
            JObject objJson = JsonConvert.DeserializeObject<JObject>(json);
            JObject fieldClone = objJson.Value<JObject>("field");
            objJson.Remove("field");
            // The nested field object is removed before ToObject so plain deserialization does not
            // build it; TFieldRule.Create builds it with the validation context instead.
            ArrayItemRule rule = objJson.ToObject<ArrayItemRule>();
            rule.FieldRule = TFieldRule.Create(context, fieldClone);

            return rule;
        }
        #endregion
    }
}
