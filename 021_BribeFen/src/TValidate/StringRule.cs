/*
 * Text field check: the field value is read through TryGetFieldValue and turned into a string, or
 * null when no value comes back. It is then tested by the operation Rule selects: a regex match,
 * equality or inequality with Value, membership in Values, or a length between Min and Max. Each
 * operation returns a result carrying the string it tested along with the outcome. Create builds
 * the rule from JSON, attaches an optional value getter from a nested func object, and makes sure
 * Values is a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BribeFen.TValidate
{
    public class StringRule : TGetFieldValueRule
    {
        public static StringRule Create(TRuleValidation context, string ruleCode, string fieldType, string json)
        {
            var job = (JObject) JsonConvert.DeserializeObject(json);
            var func = job?.Value<JObject>("func");
            job.Remove("func");
            var ret = (job).ToObject<StringRule>();
            if (func != null)
            {
                // The as cast leaves ValueGetter null if the factory's rule is not a
                // TFuncRuleBase.
                ret.ValueGetter = TRuleFactory.CreateRule(context, func) as TFuncRuleBase;
            }

            // An empty list instead of null lets In and NotIn call Contains on rules built here;
            // with no values, In always fails and NotIn always passes.
            if (ret.Values == null)
            {
                ret.Values = new List<string>();
            }
            return ret;
        }

        public override TRuleResult<T> Run<T>(TRuleContext<T> context)
        {
            switch (Rule)
            {
                case EnumRuleString.Regex:
                   return this.Regex(context);
                case EnumRuleString.Eq:
                    return this.Eq(context);
                case EnumRuleString.In:
                    return this.In(context);
                case EnumRuleString.NotEq:
                    return this.NotEq(context);
                case EnumRuleString.Len:
                    return this.Len(context);
                case EnumRuleString.NotIn:
                    return this.NotIn(context);
                default:
                    throw new Exception($"未知规则：{Rule}");
            }
        }

        private TRuleResult<T> Regex<T>(TRuleContext<T> context) where T : IDictionary<string, object>
        {
            var val = this.GetFieldValue(context);
            // Null or empty input fails without running the regex; IsMatch succeeds on a match
            // anywhere in the string unless the pattern is anchored.
            var ret = !string.IsNullOrEmpty(val) && System.Text.RegularExpressions.Regex.IsMatch(val, this.Value);
            return TRuleResult<T>.New(this, context, val, ret);
        }

        private TRuleResult<T> Eq<T>(TRuleContext<T> context) where T : IDictionary<string, object>
        {
            var val = this.GetFieldValue(context);
            // string.Equals compares ordinally and case-sensitively; a missing field equals only a
            // null Value.
            var  ret = string.Equals(val, this.Value);
            return TRuleResult<T>.New(this, context, val, ret);
        }

        private TRuleResult<T> In<T>(TRuleContext<T> context) where T : IDictionary<string, object>
        {
            var val = this.GetFieldValue(context);
            // A missing field is tested as the empty string, so listing "" in Values lets absent
            // values pass.
            var  ret = Values.Contains(val ?? "");
            return TRuleResult<T>.New(this, context, val, ret);
        }

        private TRuleResult<T> NotEq<T>(TRuleContext<T> context) where T : IDictionary<string, object>
        {
            var val = this.GetFieldValue(context);
            // This passes when exactly one side is null; two nulls count as equal and fail.
            var  ret = !object.Equals(this.Value, val);
            return TRuleResult<T>.New(this, context, val, ret);
        }

        private TRuleResult<T> Len<T>(TRuleContext<T> context) where T : IDictionary<string, object>
        {
            var val = this.GetFieldValue(context);
            // A missing field counts as length 0. With Min 2 and Max 5, "abc" (length 3) passes,
            // and no value fails.
            var  len = (val?.ToString() ?? "").Length;
            var  ret = len >= Min && len <= Max;
            return TRuleResult<T>.New(this, context, val, ret);
        }

        private TRuleResult<T> NotIn<T>(TRuleContext<T> context) where T : IDictionary<string, object>
        {
            var val = this.GetFieldValue(context);
            var  ret = !this.Values.Contains(val?.ToString()??"");
            return TRuleResult<T>.New(this, context, val, ret);
        }

        private string GetFieldValue<T>(TRuleContext<T> context) where T : IDictionary<string, object>
        {
            object val = null;
            // The success flag is ignored; only whether val came back null matters.
            this.TryGetFieldValue(context, out val);
            if(val == null) return null;
            return  val.ToString();
        }

        [JsonProperty("values")]
        public List<string> Values
        {
            get => (List<string>) GetValue();
            set => SetValue(value);
        }
        [JsonProperty("value")]
        public string Value
        {
            get => GetString();
            set => SetValue(value);
        }

        [JsonProperty("min")]
        public int Min
        {
            get => GetInt();
            set => SetValue(value);
        }

        [JsonProperty("max")]
        public int Max
        {
            get => GetInt();
            set => SetValue(value);
        }
    }
}
