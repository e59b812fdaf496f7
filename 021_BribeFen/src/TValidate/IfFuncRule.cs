/*
 * Conditional rule: Arg1 is evaluated as a test, and its pass flag picks whether Arg2 or Arg3
 * decides the outcome. Run returns a result whose pass flag and carried value come from the chosen
 * branch. When this rule has no Tip of its own, it lends the branch's Tip while that result is
 * built. TryInvoke makes the same choice but yields a value instead of a verdict. Create builds
 * the rule and its three sub-rules from JSON through TRuleFactory, so any branch may itself be any
 * rule kind, including another conditional.
 */
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BribeFen.TValidate
{
    public class IfFuncRule : TFuncRuleBase
    {
        public override TRuleResult<T> Run<T>(TRuleContext<T> context)
        {
            var ret = Arg1.Run(context);
            // This is checked once, up front: the rule borrows the branch's Tip only when its own
            // Tip is null or empty, so a configured Tip is never overwritten.
            var changeTip = string.IsNullOrEmpty(Tip);
            if (ret.IsPass)
            {
                var targVal = Arg2.Run(context);
                if (changeTip)
                {
                    Tip = targVal.Tip;
                }

                var result = TRuleResult<T>.New(this, context, targVal, targVal.IsPass);
                if (changeTip)
                {
                    // Resetting to null keeps the borrowed tip from sticking, so the next Run,
                    // which may take the other branch, starts with an empty Tip and borrows again.
                    Tip = null;
                }

                return result;
            }

            {
                // This branch is reached only when Arg1 fails. Example: Arg1 fails, Arg3 passes
                // with tip X, and there is no own Tip; the result is a pass built while Tip holds
                // X.
                var targVal = Arg3.Run(context);
                if (changeTip)
                {
                    Tip = targVal.Tip;
                }

                var result = TRuleResult<T>.New(this, context, targVal, targVal.IsPass);
                if (changeTip)
                {
                    Tip = null;
                }

                return result;
            }
        }

        /// <summary>
        /// Used as a value getter: Arg1 picks the branch as in Run, and the chosen branch gives the
        /// value, by its own function when it is one, else as the field data of its result.
        /// </summary>
        public override bool TryInvoke<T>(TRuleContext<T> context, out object result)
        {
            var branch = Arg1.Run(context).IsPass ? Arg2 : Arg3;
            if (branch is TFuncRuleBase func)
            {
                return func.TryInvoke(context, out result);
            }

            var ret = branch.Run(context);
            result = ret.FieldData;
            return ret.IsPass;
        }

        public static TRuleBase Create(TRuleValidation context, string json)
        {
            var job = (JObject) JsonConvert.DeserializeObject(json);
            var ret = new IfFuncRule()
            {
                Name = job.Value<string>("name"),
                RuleType = EnumRuleType.IFFunc,
                Tip = job.Value<string>((nameof(Tip)))
            };
            // The keys read here are the member names Arg1, Arg2 and Arg3, produced by nameof.
            var rule1 = job.Value<JObject>(nameof(Arg1));
            ret.Arg1 = TRuleFactory.CreateRule(context, rule1);
            var rule2 = job.Value<JObject>(nameof(Arg2));
            ret.Arg2 = TRuleFactory.CreateRule(context, rule2);
            var rule3 = job.Value<JObject>(nameof(Arg3));
            ret.Arg3 = TRuleFactory.CreateRule(context, rule3);
            return ret;
        }

        [JsonProperty("rule_arg1")]
        public TRuleBase Arg1
        {
            get => (TRuleBase) GetValue();
            set => SetValue(value);
        }

        [JsonProperty("rule_arg2")]
        public TRuleBase Arg2
        {
            get => (TRuleBase) GetValue();
            set => SetValue(value);
        }
        
        [JsonProperty("rule_arg3")]
        public TRuleBase Arg3
        {
            get => (TRuleBase) GetValue();
            set => SetValue(value);
        }
    }
}
