/*
 * Numeric field check: Run dispatches on the Rule setting to one comparison against Value or, for
 * BetweenAnd, against the Min–Max range. Each comparison first asks TryGetFieldValue for the
 * field's value. If that fails, the result is a failure carrying null; otherwise the value is
 * unboxed to decimal, compared, and returned along with the outcome. Create deserializes the
 * settings from JSON and attaches an optional value getter built from a nested func object.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BribeFen.TValidate
{
    public class NumberRule : TGetFieldValueRule
    {
        public override TRuleResult<T> Run<T>(TRuleContext<T> context)
        {
            // Any Rule value not listed here throws instead of producing a result.
            switch (Rule)
            {
                case EnumRuleNumber.BetweenAnd:
                    return this.BetweenAnd(context);
                case EnumRuleNumber.Lt:
                    return this.Lt(context);
                case EnumRuleNumber.Lte:
                    return this.Lte(context);
                case EnumRuleNumber.Gte:
                    return this.Gte(context);
                case EnumRuleNumber.Gt:
                    return this.Gt(context);
                case EnumRuleNumber.Eq:
                    return this.Eq(context);
                default:
                    throw new Exception($"未知规则：{Rule}");
            }
        }

        private TRuleResult<T> Eq<T>(TRuleContext<T> context) where T : IDictionary<string, object>
        {
            object val;
            // When TryGetFieldValue reports false, the check fails with null as the carried value,
            // and no cast is attempted.
            if(!this.TryGetFieldValue(context, out val)) return TRuleResult<T>.New(this, context, null, false);
            // The explicit cast unboxes, so the stored value must already be a boxed decimal; a
            // boxed int or double raises InvalidCastException.
            var ret = (decimal) val == this.Value;
            return TRuleResult<T>.New(this, context, val, ret);
        }

        private TRuleResult<T> Lt<T>(TRuleContext<T> context) where T : IDictionary<string, object>
        {
            object val;
            if(!this.TryGetFieldValue(context, out val)) return TRuleResult<T>.New(this, context, null, false);
            var ret = (decimal) val < this.Value;
            return TRuleResult<T>.New(this, context, val, ret);
        }

        private TRuleResult<T> Lte<T>(TRuleContext<T> context) where T : IDictionary<string, object>
        {
            object val;
            if(!this.TryGetFieldValue(context, out val)) return TRuleResult<T>.New(this, context, null, false);
            var ret = (decimal) val <= this.Value;
            return TRuleResult<T>.New(this, context, val, ret);
        }

        private TRuleResult<T> Gte<T>(TRuleContext<T> context) where T : IDictionary<string, object>
        {
            object val;
            if(!this.TryGetFieldValue(context, out val)) return TRuleResult<T>.New(this, context, null, false);
            var ret = (decimal) val >= this.Value;
            return TRuleResult<T>.New(this, context, val, ret);
        }

        private TRuleResult<T> Gt<T>(TRuleContext<T> context) where T : IDictionary<string, object>
        {
            object val;
            if(!this.TryGetFieldValue(context, out val)) return TRuleResult<T>.New(this, context, null, false);
            var ret = (decimal) val > this.Value;
            return TRuleResult<T>.New(this, context, val, ret);
        }

        private TRuleResult<T> BetweenAnd<T>(TRuleContext<T> context) where T : IDictionary<string, object>
        {
            object val;
            if(!this.TryGetFieldValue(context, out val)) return TRuleResult<T>.New(this, context, null, false);
            var num = (decimal) val;
            // Both bounds are inclusive: with Min 1 and Max 10, a value of 10 passes and 10.01
            // fails.
            var ret = num >= Min && num <= Max;
            return TRuleResult<T>.New(this, context, val, ret);
        }

        public static NumberRule Create(TRuleValidation context, string ruleCode, string fieldType, string json)
        {
            var job = (JObject) JsonConvert.DeserializeObject(json);
            var func = job?.Value<JObject>("func");
            // func is taken out before ToObject, so only the plain settings are deserialized, and
            // the getter is built separately through TRuleFactory.
            job.Remove("func");
            var ret = (job).ToObject<NumberRule>();
            if (func != null)
            {
                // The as cast leaves ValueGetter null when the factory returns a rule that is not
                // a TFuncRuleBase.
                ret.ValueGetter = TRuleFactory.CreateRule(context, func) as TFuncRuleBase;
            }

            return ret;
        }

        /// <summary>
        /// Min and Max are read only by BetweenAnd; Value is read by the other five comparisons.
        /// </summary>
        [JsonProperty("min")]
        public decimal Min
        {
            get => GetDecimal();
            set => SetValue(value);
        }

        [JsonProperty("max")]
        public decimal Max
        {
            get => GetDecimal();
            set => SetValue(value);
        }


        [JsonProperty("value")]
        public decimal Value
        {
            get => GetDecimal();
            set => SetValue(value);
        }
    }
}
