/*
 * Combines child ConditionRule entries into one pass/fail flag, evaluated left to right without
 * precedence. Create builds the tree from JSON, turning an optional condition_rule object and each
 * element of rules into rules through TRuleFactory. At run time each child runs its own RuleObject
 * or, when it has none, runs itself, which recurses into its own Rules. The combined flag becomes
 * the result.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BribeFen.TValidate {
    public class ConditionRule : TRuleBase {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override TRuleResult<T> Run<T>(TRuleContext<T> context) {
            // With an empty Rules list the loop does nothing and the rule fails.
            bool isPass = false;
            for (int i = 0; i < Rules.Count; i++) {
                var rule = Rules[i];
                bool pass;
                if (rule.RuleObject != null) {
                    pass = rule.RuleObject.Run(context).IsPass;
                } else {
                    pass = rule.Run(context).IsPass;
                }
                // The first child's result seeds the total, and its own Condition is never read.
                if (i == 0) {
                    isPass = pass;
                    continue;
                }
                // Once the total is true, the first later child marked or stops the loop, and
                // every child after it is skipped even if marked and; results true, or false, and
                // false therefore give true here rather than false.
                if (isPass && "or".Equals(rule.Condition)) {
                    break;
                }
                // A Condition other than or and and leaves the total unchanged, though that child
                // has still been run.
                if ("or".Equals(rule.Condition)) {
                    isPass |= pass;
                } else if ("and".Equals(rule.Condition)) {
                    isPass &= pass;
                }
            }
            return TRuleResult<T>.New(this, context, null, isPass);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ConditionRule Create(TRuleValidation context, string ruleType, string json) {
            var jobj = (JObject)JsonConvert.DeserializeObject(json);
            var ruleJObj = jobj.Value<JObject>("condition_rule");
            TRuleBase rule = null;
            if (ruleJObj != null) {
                rule = TRuleFactory.CreateRule(context, ruleJObj);
            }
            var rulesJObj = jobj.Value<JArray>("rules");
            List<ConditionRule> rules = new List<ConditionRule>();
            if (rulesJObj != null) {
                for (int i = 0; i < rulesJObj.Count; i++) {
                    var rjObj = (JObject)rulesJObj[i];
                    // Each element must come back from the factory as a ConditionRule; anything
                    // else is added as null.
                    rules.Add(TRuleFactory.CreateRule(context, rjObj) as ConditionRule);
                }
            }

            // Rules is always a list here, empty when the JSON has no rules array.
            return new ConditionRule {
                Condition = jobj.Value<string>("condition"),
                RuleObject = rule,
                RuleType = ruleType,
                Rules = rules,
                Tip = jobj.Value<string>("tip")
            };
        }


        [JsonProperty("condition")]
        public string Condition {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("condition"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "condition"); }
        }


        [JsonProperty("condition_rule")]
        public TRuleBase RuleObject {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (TRuleBase)GetValue("condition_rule"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "condition_rule"); }
        }

        [JsonProperty("rules")]
        public List<ConditionRule> Rules {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (List<ConditionRule>)GetValue("rules"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "rules"); }
        }
    }
}
