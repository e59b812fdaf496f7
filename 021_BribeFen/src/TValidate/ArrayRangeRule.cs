/*
 * Validates a slice of an array field against a set of per-item rules. Run reads the list at the
 * field path and clamps Begin and End to the list. For each element in that slice, it runs every
 * ItemFieldRule in Fields, each in its own child context. Failing sub-results from all elements
 * and fields are gathered into one failing result, whose Tip joins the tips of the failing item
 * rules. With no failures, or an empty slice, the rule passes; Create builds the Fields list from
 * the nested JSON by hand.
 */
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BribeFen.TValidate
{
    /// <summary>
    /// 数组指定范围规则判断
    /// </summary>
    public class ArrayRangeRule : TRuleBase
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
                return TRuleResult<T>.New(this, context, null, false);
            }
            List<T> data = new List<T>((IEnumerable<T>)fValue);

            // A negative Begin means the start of the list; a negative End, or one past the last
            // item, means the last item. With 5 items, Begin 1 and End 10 give b = 1 and e = 4, so
            // items 1 to 4 are checked.
            int b = this.Begin > -1 ? this.Begin : 0;
            int e = this.End < 0 ? data.Count - 1 : (this.End >= data.Count ? data.Count - 1 : this.End);
            // An empty list (e = -1), or a Begin past the clamped end, yields no slice, and the
            // rule passes.
            if (b > e)
            {
                return TRuleResult<T>.New(this, context, null, true);
            }
            List<T> range = data.GetRange(b, e - b + 1);
            
            List<TRuleResult<T>> dataErrs = new List<TRuleResult<T>>();
            string tip = "";
            // 遍历区间中的元素
            for (int i = 0; i < range.Count; i++)
            {
                T d = range[i];
                //所有子字段
                foreach (ItemFieldRule item in this.Fields)
                {
                    // 创建子链
                    TRuleContext<T> newContext = new TRuleContext<T>();
                    newContext.Data = d;
                    // DataIndex is the position in the full list, not in the slice.
                    newContext.DataIndex = b + i;
                    newContext.DataList = data;
                    newContext.PreContext = context;
                    TRuleResult<T> result = item.Run(newContext);
                    
                    // The cast expects FieldData to hold a list of results; only the failing ones
                    // are kept.
                    List<TRuleResult<T>> errData = ((List<TRuleResult<T>>)result.FieldData).FindAll(t => !t.IsPass);
                    if (errData.Count > 0)
                    {
                        dataErrs.AddRange(errData);
                        // One tip is added for each failing item rule on each element,
                        // comma-separated; two failures with tips A and B give "A,B".
                        if (string.IsNullOrEmpty(tip))
                        { 
                            tip = result.Tip; 
                        }
                        else
                        {
                            tip = tip + "," + result.Tip;
                        }
                    }
                }
                
            }
            if (dataErrs.Count > 0)
            {
                TRuleResult<T> r = TRuleResult<T>.New(this, context, dataErrs, false);
                r.Tip = tip;
                return r;
            }
            else
            {
                return TRuleResult<T>.New(this, context, null, true);
            }
        }

        #region JSON

        /// <summary>
        /// 开始位置
        /// </summary>
        [JsonProperty("begin")]
        public int Begin { 
			get{ return GetInt("begin");}
			set{ SetValue(value, "begin" ); } 
		}
        /// <summary>
        /// 结束位置
        /// </summary>
		[JsonProperty("end")]
        public int End { 
			get{ return GetInt("end");}
			set{ SetValue(value, "end" ); } 
		}

        /// <summary>
        /// 子字段
        /// </summary>
        [JsonProperty("fields")]
        public List<ItemFieldRule> Fields
        {
            get { return (List<ItemFieldRule>)GetValue("fields"); }
            set { SetValue(value, "fields"); }
        }

        /// <summary>
        /// 重载创建方法
        /// </summary>
        /// <param name="context"></param>
        /// <param name="json"></param>
        /// <returns></returns>
        public static ArrayRangeRule Create(TRuleValidation context, string json)
        {
            // 修正ArrayRangeRule嵌套问题
            JObject objJson = JsonConvert.DeserializeObject<JObject>(json);
            JArray fieldClone = objJson.Value<JArray>("fields");
            objJson.Remove("fields");
            // fields is removed first so ToObject does not deserialize it; each entry is then
            // built through ItemFieldRule.Create with the validation context.
            ArrayRangeRule rule = objJson.ToObject<ArrayRangeRule>();
            List<ItemFieldRule> fields = new List<ItemFieldRule>();
            foreach (JObject item in fieldClone)
            {
                fields.Add(ItemFieldRule.Create(context, item));
            }
            rule.Fields = fields;
            return rule;
        }
        #endregion
    }
}
