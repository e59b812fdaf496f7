/*
 * Base for rules that check one field's value. The value comes from an optional function rule held
 * as ValueGetter or, without one, from the context's lookup by the field rule's path and type.
 * CreateGetter builds that getter from a "value_getter" JSON object through TRuleFactory.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace BribeFen.TValidate
{
    public abstract class TGetFieldValueRule : BribeFen.TValidate.TRuleBase
    {
        [JsonProperty("value_getter")]
        public BribeFen.TValidate.TFuncRuleBase ValueGetter
        {
            get
            {
                return (BribeFen.TValidate.TFuncRuleBase)GetValue("value_getter");
            }
            set
            {
                SetValue(value, "value_getter");
            }
        }

        /// <summary>
        /// 创建取值器
        /// </summary>
        /// <param name="context"></param>
        /// <param name="rObj"></param>
        protected void CreateGetter(BribeFen.TValidate.TRuleValidation context, Newtonsoft.Json.Linq.JObject rObj)
        {
            JObject vg = rObj?.Value<JObject>("value_getter");
            if (vg != null)
            {
                // The "as" cast leaves the getter null when the factory returns something that is
                // not a function rule, so lookup falls back to the field path.
                this.ValueGetter = BribeFen.TValidate.TRuleFactory.CreateRule(context, vg) as BribeFen.TValidate.TFuncRuleBase;
            }
        }

        public bool TryGetFieldValue<T>(TRuleContext<T> context, out object result) where T : System.Collections.Generic.IDictionary<string, object>
        {
            // An out parameter must be assigned before any return.
            result = null;
            var fRUle = context.FieldRule;
            // A getter takes priority, and the field path is then not read at all.
            if (this.ValueGetter != null)
            {
                return this.ValueGetter.TryInvoke(context, out result);
            }
            else
            {
                return context.TryGetValue(fRUle.FieldPath, fRUle.FieldType, out result);
            }
        }
    }
}
