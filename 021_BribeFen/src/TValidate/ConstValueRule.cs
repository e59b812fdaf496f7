/*
 * Passes or fails on a fixed value from the rule's JSON rather than on the validated data, and
 * returns that value as the result's data.
 */
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace BribeFen.TValidate {
    public class ConstValueRule : TRuleBase {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override TRuleResult<T> Run<T>(TRuleContext<T> context) {
            bool pass;
            // A JSON true or false arrives as a boxed bool and is used directly.
            if (Value is bool) {
                pass = (bool)Value;
            } else {
                // Other values are read as text with bool.TryParse, so "True" or "false" in any
                // letter case work, while "yes", "1" and null fail.
                pass = bool.TryParse(Value?.ToString(), out var parsed) && parsed;
            }
            return TRuleResult<T>.New(this, context, Value, pass);
        }

        [JsonProperty("value")]
        public object Value {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue("value"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "value"); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TRuleBase Create(TRuleValidation context, string json) {
            return JsonConvert.DeserializeObject<ConstValueRule>(json);
        }
    }
}
