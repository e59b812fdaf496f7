/*
 * Holds the configuration for one field and the list of rules that check it. Create builds it from
 * a JSON object: plain settings are deserialized directly, while each entry of the rules array
 * goes through TRuleFactory so it becomes its concrete rule type. Validate records this field on
 * the shared context and runs the rules in list order, collecting one result per rule.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BribeFen.Model;

namespace BribeFen.TValidate
{
    public class TFieldRule : TModelBase
    {
        /// <summary>
        /// 字段序号
        /// </summary>
        [JsonProperty("index")]
        public int Index
        {
            get => GetInt();
            set => SetValue(value);
        }

        [JsonProperty("field_name")] public string FieldName
        {
            get => GetString();
            set => SetValue(value);
        }

        [JsonProperty("field_path")]
        public string FieldPath
        {
            get => GetString();
            set => SetValue(value);
        }

        [JsonProperty("field_type")]
        public string FieldType
        {
            get => GetString();
            set => SetValue(value);
        }

        [JsonProperty("check_level")]
        public string CheckLevel
        {
            get => GetString();
            set => SetValue(value);
        }

        [JsonProperty("type")]
        public string Type
        {
            get => GetString();
            set => SetValue(value);
        }

        [JsonProperty("rules")]
        public List<TRuleBase> Rules
        {
            get => (List<TRuleBase>) GetValue();
            set => SetValue(value);
        }
        [JsonProperty("fields")]
        public List<string> Fields
        {
            get => (List<string>) GetValue();
            set => SetValue(value);
        }
       

        public List<TRuleResult<T>> Validate<T>(TRuleContext<T> context) where T : IDictionary<string, object>
        {
            // This is set before any rule runs, so each rule finds this field on the context; it
            // stays set after Validate returns.
            context.FieldRule = this;
            var ret = new List<TRuleResult<T>>();
            
            // There is no short-circuit: every rule runs even after a failure, and the result list
            // lines up index for index with Rules.
            foreach (var rule in this.Rules)
            {
                ret.Add(rule.Run(context));
            }

            return ret;
        }

        public static TFieldRule Create(TRuleValidation context, JObject fRule)
        {
            var rules = fRule.Value<JArray>("rules");
            // Removing rules alters the caller's JObject; the rules array must be present, since
            // rules.Count is read below.
            fRule.Remove("rules");
            var ret = fRule.ToObject<TFieldRule>();
            ret.Rules = new List<TRuleBase>();
            if (ret.Fields == null)
            {
                ret.Fields = new List<string>();
            }
            for (var i = 0; i < rules.Count; ++i)
            {
                // Each entry must be a JSON object; otherwise the cast throws.
                var rule = (JObject) rules[i];
                ret.Rules.Add(TRuleFactory.CreateRule(context, rule));
            }

            return ret;
        }
    }
}
