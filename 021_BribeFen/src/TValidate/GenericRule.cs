/*
 * Applies a single-field check named by Rule to a value read through the base class's
 * TryGetFieldValue: either a null-or-empty test or a type test against the field's declared type.
 * Create builds the rule from JSON, turning a nested #value object into ValueGetter through
 * TRuleFactory.
 */
using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BribeFen.Utils;

namespace BribeFen.TValidate {
    /// <summary>
    /// 通用规则，处理只有一个字段的规则
    /// </summary>
    public class GenericRule : TGetFieldValueRule {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GenericRule Create(TRuleValidation context, string ruleCode, string fieldType, string json) {
            var jobj = (JObject)JsonConvert.DeserializeObject(json);
            var valueJObj = jobj?.Value<JObject>("#value");
            // The #value object is removed before binding and built separately below.
            jobj.Remove("#value");

            var ret = jobj.ToObject<GenericRule>();

            if (valueJObj != null) {
                ret.ValueGetter = TRuleFactory.CreateRule(context, valueJObj) as TFuncRuleBase;
            }
            return ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override TRuleResult<T> Run<T>(TRuleContext<T> context) {
            if (!TryGetFieldValue(context, out var fieldValue)) {
                return TRuleResult<T>.New(this, context, null, false);
            }
            switch (Rule) {
                case "notNull":
                    return NotNull(context, fieldValue);
                case "isType":
                    return TypeValidate(context, fieldValue);
                default:
                    // Unlike a field that cannot be read, an unknown rule code throws instead of
                    // failing.
                    throw new Exception("不存在的通用规则:" + Rule + " in file:");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private TRuleResult<T> TypeValidate<T>(TRuleContext<T> context, object data) where T : System.Collections.Generic.IDictionary<string, object> {
            var type = context.FieldRule.FieldType;
            if (string.IsNullOrEmpty(type)) {
                // 没定义类型，返回成功
                return TRuleResult<T>.New(this, context, data, true);
            }
            var pass = false;
            switch (type) {
                // Only an actual string instance passes; the other types parse the value's text,
                // so a string "12" passes int while a boxed 12.5 fails it.
                case "string":
                    pass = data is string;
                    break;
                case "datetime":
                case "date":
                    // Dates are parsed with the current culture, so the same text can pass or fail
                    // depending on it.
                    pass = DateTime.TryParse(data?.ToString(), out var _);
                    break;
                case "int":
                    pass = int.TryParse(data?.ToString(), out var _);
                    break;
                case "long":
                    pass = long.TryParse(data?.ToString(), out var _);
                    break;
                case "decimal":
                    pass = decimal.TryParse(data?.ToString(), out var _);
                    break;
                case "bool":
                    pass = bool.TryParse(data?.ToString(), out var _);
                    break;
            }
            // An unrecognized type name fails, as does null data for every listed type.
            return TRuleResult<T>.New(this, context, data, pass);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private TRuleResult<T> NotNull<T>(TRuleContext<T> context, object fieldData) where T : System.Collections.Generic.IDictionary<string, object> {
            // Null, and values whose text is empty, fail; whitespace such as " " passes.
            bool pass = fieldData != null && fieldData.ToString() != "";
            return TRuleResult<T>.New(this, context, fieldData, pass);
        }
    }
}
