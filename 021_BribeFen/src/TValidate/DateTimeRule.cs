/*
 * Compares a DateTime field of the validated data with a configured DateTime, using the operator
 * held in Rule. Create reads the JSON, and a nested #value object, when present, is built by
 * TRuleFactory into ValueGetter. Run reads the field through the base class's TryGetFieldValue and
 * applies the operator.
 */
using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BribeFen.Utils;

namespace BribeFen.TValidate {
    /// <summary>
    /// DateTime类型值绑定规则
    /// </summary>
    public class DateTimeRule : TGetFieldValueRule {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override TRuleResult<T> Run<T>(TRuleContext<T> context) {
            var rule = Rule;
            return RunRule(context, rule);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private TRuleResult<T> RunRule<T>(TRuleContext<T> context, string op) where T : System.Collections.Generic.IDictionary<string, object> {
            if (!TryGetFieldValue(context, out var fieldValue)) {
                return TRuleResult<T>.New(this, context, null, false);
            }
            // The cast throws InvalidCastException unless the field value is a boxed DateTime; a
            // date string is not converted.
            var fieldDt = (DateTime)fieldValue;
            bool pass = false;
            switch (op) {
                case "<=":
                    pass = fieldDt <= Value;
                    break;
                case ">=":
                    pass = fieldDt >= Value;
                    break;
                case "<":
                    pass = fieldDt < Value;
                    break;
                case ">":
                    pass = fieldDt > Value;
                    break;
                // Equality compares exact ticks, so values that differ only in seconds are not
                // equal.
                case "==":
                    pass = fieldDt == Value;
                    break;
            }
            // An operator outside these five leaves pass false but still returns the field value.
            return TRuleResult<T>.New(this, context, fieldValue, pass);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTimeRule Create(TRuleValidation context, string ruleCode, string fieldType, string json) {
            var jobj = (JObject)JsonConvert.DeserializeObject(json);
            var valueJObj = jobj?.Value<JObject>("#value");
            // The #value object is taken out before ToObject so only the rule's own properties are
            // bound, and it is built separately below.
            jobj.Remove("#value");

            var ret = jobj.ToObject<DateTimeRule>();

            if (valueJObj != null) {
                // If the factory returns something that is not a TFuncRuleBase, ValueGetter ends
                // up null.
                ret.ValueGetter = TRuleFactory.CreateRule(context, valueJObj) as TFuncRuleBase;
            }
            return ret;
        }


        [JsonProperty("value")]
        public DateTime Value {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetDateTime("value"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "value"); }
        }
    }
}
