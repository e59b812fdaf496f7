/*
 * Checks an array field of the validated data, a sequence of dictionaries, against one of two rule
 * codes held in Rule: a count range set by Min and Max, or a no-duplicates check keyed by Value.
 * Run reads the field and picks the check, and each check returns a TRuleResult carrying its pass
 * flag and the data it looked at.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace BribeFen.TValidate {
    public class ArrayRule : TRuleBase {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override TRuleResult<T> Run<T>(TRuleContext<T> context) {
            // When the field cannot be read at FieldPath with the given type code, the rule fails
            // with null data instead of throwing.
            if (!context.TryGetValue(context.FieldRule.FieldPath, "__unreadable_28__", out var fieldValue)) {
                return TRuleResult<T>.New(this, context, null, false);
            }
            // The cast throws InvalidCastException if the field holds anything other than a
            // sequence of dictionaries.
            var list = (IEnumerable<IDictionary<string, object>>)fieldValue;
            switch (Rule) {
                case "__unreadable_178__":
                    return Len(context, list);
                case "__unreadable_188__":
                    return NoDuplicates(context, list);
                // Any other rule code fails rather than throwing.
                default:
                    return TRuleResult<T>.New(this, context, null, false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private TRuleResult<T> Len<T>(TRuleContext<T> context, IEnumerable<IDictionary<string, object>> list) where T : IDictionary<string, object> {
            int count = list.Count();
            // Both bounds are inclusive: with Min 1 and Max 3, counts 1 to 3 pass while 0 and 4
            // fail.
            bool pass = count >= Min && !(count > Max);
            return TRuleResult<T>.New(this, context, count, pass);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private TRuleResult<T> NoDuplicates<T>(TRuleContext<T> context, IEnumerable<IDictionary<string, object>> list) where T : IDictionary<string, object> {
            // Items are grouped by the entry under the key named in Value, and only groups of two
            // or more are kept; for items whose values are a, b, a, one group a of two is kept and
            // the rule fails. The query is lazy, so it is evaluated again for Count and whenever
            // the result data is enumerated.
            var duplicates = list.GroupBy(data => data[Value]).Where(g => g.Count() > 1);
            return TRuleResult<T>.New(this, context, duplicates, duplicates.Count() == 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ArrayRule Create(TRuleValidation context, string json) {
            return JsonConvert.DeserializeObject<ArrayRule>(json);
        }

        [JsonProperty("min")]
        public int Min {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetInt("min"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "min"); }
        }

        [JsonProperty("max")]
        public int Max {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetInt("max"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "max"); }
        }

        [JsonProperty("value")]
        public string Value {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("value"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "value"); }
        }
    }
}
