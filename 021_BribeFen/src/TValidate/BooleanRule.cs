/*
 * Checks whether a field holds a given boolean, and builds such rules from JSON. Run supports only
 * the "eq" rule code. Eq reads the field through TryGetFieldValue, parses its string form as a
 * boolean and compares it with Value. Create pulls the nested "value_getter" object out of the
 * JSON before deserializing the rest, then builds that getter separately through TRuleFactory.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace BribeFen.TValidate
{
    public class BooleanRule : BribeFen.TValidate.TGetFieldValueRule
    {
        [JsonProperty("value")]
        public bool Value
        {
            get
            {
                return GetBool("value");
            }
            set
            {
                SetValue(value, "value");
            }
        }

        public override TRuleResult<T> Run<T>(TRuleContext<T> context)
        {
            if (this.Rule == "eq")
            {
                return Eq(context);
            }
            // Any rule code other than "eq" throws instead of returning a failed result.
            throw new Exception("不支持规则：" + this.Rule + "，表示的方法！");
        }

        private TRuleResult<T> Eq<T>(TRuleContext<T> context) where T : System.Collections.Generic.IDictionary<string, object>
        {
            object fieldValue;

            var hasField = TryGetFieldValue(context, out fieldValue);

            // A missing field leaves fieldValue null, which TryParse rejects. Text other than
            // true/false in any letter case also fails to parse and gives a failed result with no
            // data.
            var isParsed = bool.TryParse(fieldValue?.ToString(), out var parsedValue);
            if (!hasField || !isParsed)
            {
                return TRuleResult<T>.New(this, context, null, false);
            }

            // For example, field text "True" against Value false parses to true, so the failed
            // result still carries true.
            var isEqual = parsedValue == this.Value;
            return TRuleResult<T>.New(this, context, parsedValue, isEqual);
        }

        public static BooleanRule Create(BribeFen.TValidate.TRuleValidation context, string ruleCode, string fieldType, string json)
        {
            var jObj = (JObject)JsonConvert.DeserializeObject(json);
            var vg = jObj?.Value<JObject>("value_getter");
            // The getter is taken out so ToObject does not bind it; it is built by the factory
            // below instead.
            jObj.Remove("value_getter");
            var rule = jObj.ToObject<BooleanRule>();
            if (vg != null)
            {
                rule.ValueGetter = BribeFen.TValidate.TRuleFactory.CreateRule(context, vg) as BribeFen.TValidate.TFuncRuleBase;
            }
            return rule;
        }
    }
}
