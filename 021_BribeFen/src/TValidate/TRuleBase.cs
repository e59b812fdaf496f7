/*
 * Holds the settings that every rule shares and the entry points for running it. Each property is
 * stored through the model base's keyed GetString/SetValue under the same key as its JSON property
 * name. Run checks one context and returns a TRuleResult. TFuncRuleBase adds a function name and
 * TryInvoke, which produces a value instead of a pass/fail result; TGetFieldValueRule uses such a
 * rule as its value getter.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BribeFen.TValidate
{
    public abstract class TRuleBase : BribeFen.Model.TModelBase
    {
        /// <summary>
        /// The id under which TRuleManager stores the rule in RuleMap, so that other definitions
        /// can refer to it.
        /// </summary>
        [JsonProperty("rule_id")]
        public string Id
        {
            get
            {
                return GetString("rule_id");
            }
            set
            {
                SetValue(value, "rule_id");
            }
        }

        [JsonProperty("rule_name")]
        public string Name
        {
            get
            {
                return GetString("rule_name");
            }
            set
            {
                SetValue(value, "rule_name");
            }
        }

        [JsonProperty("field_type")]
        public string FieldType
        {
            get
            {
                return GetString("field_type");
            }
            set
            {
                SetValue(value, "field_type");
            }
        }

        /// <summary>
        /// The operation code that subclasses branch on in Run, for example "eq" in BooleanRule.
        /// TRuleFactory also falls back to it when no other kind key is set.
        /// </summary>
        [JsonProperty("rule")]
        public string Rule
        {
            get
            {
                return GetString("rule");
            }
            set
            {
                SetValue(value, "rule");
            }
        }

        /// <summary>
        /// A message template that TRuleResult.New fills in only when a check fails, replacing
        /// {field_data}, {field_path} and {row_number}.
        /// </summary>
        [JsonProperty("tip")]
        public string Tip
        {
            get
            {
                return GetString("tip");
            }
            set
            {
                SetValue(value, "tip");
            }
        }

        /// <summary>
        /// Selects a structural rule kind in TRuleFactory: "condition", "if", "array", "array_item"
        /// or "array_range".
        /// </summary>
        [JsonProperty("rule_type")]
        public string RuleType
        {
            get
            {
                return GetString("rule_type");
            }
            set
            {
                SetValue(value, "rule_type");
            }
        }

        public abstract BribeFen.TValidate.TRuleResult<T> Run<T>(BribeFen.TValidate.TRuleContext<T> context) where T : System.Collections.Generic.IDictionary<string, object>;
    }

    public abstract class TFuncRuleBase : BribeFen.TValidate.TRuleBase
    {
        /// <summary>
        /// Names the function to run; a non-empty value makes TRuleFactory build a GenericFuncRule.
        /// </summary>
        [JsonProperty("function")]
        public string Function
        {
            get
            {
                return GetString("function");
            }
            set
            {
                SetValue(value, "function");
            }
        }

        /// <summary>
        /// Returns whether a value was produced and passes that value back through result.
        /// </summary>
        public abstract bool TryInvoke<T>(TRuleContext<T> context, out object result) where T : System.Collections.Generic.IDictionary<string, object>;
    }
}
