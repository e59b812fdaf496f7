/*
 * Builds a TRuleValidation from a JSON document that has "rules" and "fields" arrays. All rules
 * are built first and published in Rules and RuleMap. Each field definition is built after that,
 * so it can refer to any rule by its rule_id.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace BribeFen.TValidate
{
    public class TRuleManager
    {
        public static BribeFen.TValidate.TRuleValidation Load(string json)
        {
            var jObj = JsonConvert.DeserializeObject<JObject>(json);

            var rv = new BribeFen.TValidate.TRuleValidation();

            var jRules = jObj.Value<JArray>("rules");
            var rules = new List<BribeFen.TValidate.TRuleBase>();
            var ruleMap = new Dictionary<string, BribeFen.TValidate.TRuleBase>();
            for (int i = 0; i < jRules.Count; i++)
            {
                var jRule = (JObject)jRules[i];

                var id = jRule.Value<string>("rule_id");
                // The id is removed before building so that the factory does not read this
                // definition as a reference to an existing rule. It is applied again right after.
                jRule.Remove("rule_id");

                var rule = BribeFen.TValidate.TRuleFactory.CreateRule(rv, jRule);
                rule.Id = id;
                // With duplicate ids, the later rule replaces the earlier one in the map, but both
                // stay in the Rules list.
                ruleMap[rule.Id] = rule;
                rules.Add(rule);
            }
            rv.Rules = rules;
            // The map is assigned only after every rule is built.
            rv.RuleMap = ruleMap;

            var jFields = jObj.Value<JArray>("fields");
            var fields = new List<BribeFen.TValidate.TFieldRule>();
            for (int i = 0; i < jFields.Count; i++)
            {
                var jField = (JObject)jFields[i];
                fields.Add(BribeFen.TValidate.TFieldRule.Create(rv, jField));
            }
            rv.Fields = fields;

            return rv;
        }
    }
}
