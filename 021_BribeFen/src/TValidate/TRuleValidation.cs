/*
 * Holds a loaded rule set and runs its field rules against records. The list overload runs every
 * field rule on each record. The single-record overload runs only the field rule whose path
 * matches. Both go through the private Validate, which builds a context per run, validates the
 * field, then follows that field rule's Fields list to validate the related fields on the same
 * record. A per-record set records the related fields already followed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BribeFen.TValidate
{
    public class TRuleValidation
    {
        private System.Collections.Generic.List<BribeFen.TValidate.TRuleBase> _Rules;
        private System.Collections.Generic.List<BribeFen.TValidate.TFieldRule> _Fields;
        /// <summary>
        /// This is filled by TRuleManager and read by TRuleFactory to resolve rule_id references.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, BribeFen.TValidate.TRuleBase> _RuleMap;

        public System.Collections.Generic.List<BribeFen.TValidate.TRuleBase> Rules
        {
            get
            {
                return this._Rules;
            }
            set
            {
                this._Rules = value;
            }
        }

        public System.Collections.Generic.List<BribeFen.TValidate.TFieldRule> Fields
        {
            get
            {
                return this._Fields;
            }
            set
            {
                this._Fields = value;
            }
        }

        public System.Collections.Generic.Dictionary<string, BribeFen.TValidate.TRuleBase> RuleMap
        {
            get
            {
                return this._RuleMap;
            }
            set
            {
                this._RuleMap = value;
            }
        }

        public List<BribeFen.TValidate.TRuleResult<T>> Validate<T>(List<T> dataList) where T : IDictionary<string, object>
        {
            var ret = new List<BribeFen.TValidate.TRuleResult<T>>();

            for (int i = 0; i < dataList.Count; i++)
            {
                // A fresh set for each record, so related fields followed on one row are followed
                // again on the next.
                HashSet<string> validateFields = new HashSet<string>();

                foreach (var fr in this.Fields)
                {
                    // The set is consulted only for related fields, so a field rule runs here for
                    // every record even if an earlier field already reached it.
                    ret.AddRange(Validate(validateFields, fr, dataList, i));
                }
            }
            return ret;
        }

        public List<BribeFen.TValidate.TRuleResult<T>> Validate<T>(T data, string fieldPath) where T : IDictionary<string, object>
        {
            // This is an exact, case-sensitive path match, and the first match wins; no match
            // gives an empty list.
            var fr = this.Fields.Find(item => item.FieldPath.Equals(fieldPath));
            if (fr == null)
            {
                return new List<BribeFen.TValidate.TRuleResult<T>>();
            }
            // The record is wrapped in a one-item list at index 0, so the context's DataList holds
            // only this record.
            return Validate(new HashSet<string>(), fr, new List<T>() { data }, 0);
        }

        private List<BribeFen.TValidate.TRuleResult<T>> Validate<T>(HashSet<string> validateFields, TFieldRule fieldRule, List<T> dataList, int index) where T : IDictionary<string, object>
        {
            var context = new TRuleContext<T>();
            context.DataIndex = index;
            context.Data = dataList[index];
            context.DataList = dataList;
            // The list returned by the field rule is the one that results for related fields are
            // appended to.
            var ret = fieldRule.Validate(context);
            if (fieldRule.Fields.Count > 0)
            {
                foreach (var f in fieldRule.Fields)
                {
                    // Empty names and fields already followed for this record are skipped. A path
                    // with no matching field rule is ignored and never added to the set.
                    if (!string.IsNullOrEmpty(f) && !validateFields.Contains(f))
                    {
                        var fr = this.Fields.Find(item => item.FieldPath.Equals(f));
                        if (fr != null)
                        {
                            ret.AddRange(Validate(validateFields, fr, dataList, index));
                            // The field is recorded only after its own validation and its related
                            // fields have finished.
                            validateFields.Add(f);
                        }
                    }
                }
            }
            return ret;
        }

    }
}
