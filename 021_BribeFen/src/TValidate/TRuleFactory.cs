/*
 * Turns one JSON rule object into a rule instance. The kind is chosen by the first non-empty key
 * in a fixed order: rule_id, function, rule_type, field_type, rule, then a present "value". Only
 * that first key decides. For example, an object with rule_type "array" and field_type "string"
 * becomes an ArrayRule and never reaches the field-type switch. The whole object is passed on as
 * JSON text to the chosen type's Create.
 */
using Newtonsoft.Json.Linq;
using System;

namespace BribeFen.TValidate
{
    public class TRuleFactory
    {
        public static BribeFen.TValidate.TRuleBase CreateRule(TRuleValidation context, JObject jObj)
        {
            var rid = jObj.Value<string>("rule_id");
            var rfun = jObj.Value<string>("function");
            var rto = jObj.Value<string>("rule_type");
            var ftype = jObj.Value<string>("field_type");
            var rrule = jObj.Value<string>("rule");
            var v = jObj.GetValue("value");

            var json = jObj.ToString();
            // A rule_id means a reference to a rule already in RuleMap. An id that is not
            // registered skips every other branch and reaches the exception.
            if (!string.IsNullOrEmpty(rid))
            {
                if (context.RuleMap.ContainsKey(rid))
                {
                    return context.RuleMap[rid];
                }
            }
            else if (!string.IsNullOrEmpty(rfun))
            {
                return GenericFuncRule.Create(context, rfun, json);
            }
            else if (!string.IsNullOrEmpty(rto))
            {
                // An unknown rule_type or field_type also ends at the exception. For example,
                // field_type "date" is not then tried as a generic rule.
                switch (rto)
                {
                    case "condition":
                        return ConditionRule.Create(context, rto, json);
                    case "if":
                        return IfFuncRule.Create(context, json);
                    case "array":
                        return ArrayRule.Create(context, json);
                    case "array_item":
                        return ArrayItemRule.Create(context, json);
                    case "array_range":
                        return ArrayRangeRule.Create(context, json);
                }
            }
            else if (!string.IsNullOrEmpty(ftype))
            {
                switch (ftype)
                {
                    case "datetime":
                        return DateTimeRule.Create(context, rrule, ftype, json);
                    case "boolean":
                        return BooleanRule.Create(context, rrule, ftype, json);
                    case "number":
                        return NumberRule.Create(context, rrule, ftype, json);
                    case "string":
                        return StringRule.Create(context, rrule, ftype, json);
                }
            }
            else if (!string.IsNullOrEmpty(rrule))
            {
                // This branch is reached only when rule_type and field_type are both empty, so
                // ftype here is null or empty.
                return GenericRule.Create(context, rrule, ftype, json);
            }
            else if (v != null)
            {
                // An object carrying only a "value" becomes a constant rule.
                return ConstValueRule.Create(context, json);
            }
            throw new System.Exception("未支持规则的数据类型：" + ftype + "，规则：" + rrule + "，内容：");
        }
    }
}
