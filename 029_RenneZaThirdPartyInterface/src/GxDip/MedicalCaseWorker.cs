/*
 * Fills empty fields of the input dictionary from saved data records and removes the records it
 * consumes. Run reads the dictionary and the record list from the context, takes the first
 * examine-marked and first review-marked records for the header fields, then fills numbered item
 * slots from the remaining records. Records are read by member name through GetValue, which caches
 * one dynamic call site per name in a static dictionary shared by all instances.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using BribeFen.TDataWork;
using RuntimeBinder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace RenneZa.ThirdParty.Interface.GxDip
{
    public class MedicalCaseWorker : ITDataWorker
    {
        /// <summary>
        /// Keyed by member name, so each name is bound once and any record type exposing that
        /// member can be read.
        /// </summary>
        private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>> MemberSites =
            new ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>>();

        public override void Run(TDataWorkContext context)
        {
            var param = context[Constants.ContextKeys.Input] as IDictionary<string, object>;
            var saveData = context[Constants.ContextKeys.SaveData] as List<object>;

            // A null or empty list skips all record handling, but the doctor defaults below still
            // run.
            if (saveData?.Count > 0)
            {
                // Runs only when the examine name is empty, so an existing value is never
                // overwritten.
                if (string.IsNullOrEmpty(param[Constants.SpecialForm.EXAMINE_ITEM_ZDMC] as string))
                {
                    var firstData = saveData.Find(d => Constants.SpecialForm.YZBJ_EXAMINE.Equals(GetValue(d, Constants.SpecialForm.YZBJ)));
                    if (firstData != null)
                    {
                        param[Constants.SpecialForm.EXAMINE_ITEM_ZDMC] = GetValue(firstData, Constants.SpecialForm.ZDMC);
                        param[Constants.SpecialForm.EXAMINE_ITEM_NAME] = GetValue(firstData, Constants.SpecialForm.OPERATER);
                        param[Constants.SpecialForm.EXAMINE_ITEM_CODE] = GetValue(firstData, Constants.SpecialForm.ITEM_VALUE);
                        // The default operator set here can be replaced by the review record's
                        // item value further down.
                        if (Constants.SpecialForm.YZBJ_EXAMINE.Equals(GetValue(firstData, Constants.SpecialForm.ITEM_VALUE)))
                        {
                            param[Constants.SpecialForm.EXAMINE_ITEM_OPERATOR] = Constants.SpecialForm.EXAMINE_OPERATOR_DEFAULT;
                        }
                        // Removing the consumed record before the FindAll calls keeps it out of
                        // the numbered slots.
                        saveData.Remove(firstData);
                    }
                }

                if (string.IsNullOrEmpty(param[Constants.SpecialForm.EXAMINE_ITEM_REVIEWER] as string))
                {
                    var firstData = saveData.Find(d => Constants.SpecialForm.YZBJ_REVIEW.Equals(GetValue(d, Constants.SpecialForm.YZBJ)));
                    if (firstData != null)
                    {
                        param[Constants.SpecialForm.EXAMINE_ITEM_REVIEWER] = GetValue(firstData, Constants.SpecialForm.ZDMC);
                        param[Constants.SpecialForm.EXAMINE_ITEM_CHECKER] = GetValue(firstData, Constants.SpecialForm.OPERATER);
                        param[Constants.SpecialForm.EXAMINE_ITEM_OPERATOR] = GetValue(firstData, Constants.SpecialForm.ITEM_VALUE);
                        saveData.Remove(firstData);
                    }
                }

                string jcxm = "";
                // Matches marker "3" or the examine marker; slots are capped at 40 and numbered
                // from 1, so 45 matches fill key suffixes 1 to 40 and the last 5 are dropped.
                var importants = saveData.FindAll(d => "3".Equals(GetValue(d, Constants.SpecialForm.YZBJ))
                    || Constants.SpecialForm.YZBJ_EXAMINE.Equals(GetValue(d, Constants.SpecialForm.YZBJ)));
                var importantCount = importants.Count > 40 ? 40 : importants.Count;
                for (int i = 0; i < importantCount; i++)
                {
                    var item = importants[i];
                    param[Constants.SpecialForm.ITEM_NAME_KEY + (i + 1)] = GetValue(item, Constants.SpecialForm.ITEM_NAME);
                    param[Constants.SpecialForm.ITEM_CODE_KEY + (i + 1)] = GetValue(item, Constants.SpecialForm.ITEM_CODE);
                    // The main item name is the first non-empty item value among the written
                    // slots, or an empty string if there is none.
                    if (string.IsNullOrEmpty(jcxm))
                    {
                        jcxm = (string)GetValue(item, Constants.SpecialForm.ITEM_VALUE);
                    }
                }

                param[Constants.SpecialForm.MAIN_ITEM_NAME] = jcxm;

                // Same scheme for the review marker or "4", capped at 9 slots, writing only names
                // and codes.
                var crisis = saveData.FindAll(d => Constants.SpecialForm.YZBJ_REVIEW.Equals(GetValue(d, Constants.SpecialForm.YZBJ))
                    || "4".Equals(GetValue(d, Constants.SpecialForm.YZBJ)));
                var crisisCount = crisis.Count > 9 ? 9 : crisis.Count;
                for (int j = 0; j < crisisCount; j++)
                {
                    var item = crisis[j];
                    param[Constants.SpecialForm.WEI_ITEM_NAME + (j + 1)] = GetValue(item, Constants.SpecialForm.ITEM_NAME);
                    param[Constants.SpecialForm.WEI_ITEM_CODE + (j + 1)] = GetValue(item, Constants.SpecialForm.ITEM_CODE);
                }
            }

            // An empty doctor ID sets both the ID and the name to the same bmi_code value.
            if (string.IsNullOrEmpty(param[Constants.SpecialForm.HIS_OPERATE_DOCTOR_ID] as string))
            {
                param[Constants.SpecialForm.HIS_OPERATE_DOCTOR_ID] = GxDipApi.bmi_code;
                param[Constants.SpecialForm.HIS_OPERATE_DOCTOR_NAME] = GxDipApi.bmi_code;
            }
            if (string.IsNullOrEmpty(param[Constants.SpecialForm.HIS_HOS_RESPONSIBLE_DOCTOR_ID] as string))
            {
                param[Constants.SpecialForm.HIS_HOS_RESPONSIBLE_DOCTOR_ID] = GxDipApi.bmi_code;
                param[Constants.SpecialForm.HIS_HOS_RESPONSIBLE_DOCTOR_NAME] = GxDipApi.bmi_code;
            }
        }

        /// <summary>
        /// Binds a member read at runtime with this class as the access context; a member the
        /// record's type lacks makes the site throw RuntimeBinderException.
        /// </summary>
        private static object GetValue(object item, string member)
        {
            var site = MemberSites.GetOrAdd(member, name => CallSite<Func<CallSite, object, object>>.Create(
                RuntimeBinder.GetMember(CSharpBinderFlags.None, name, typeof(MedicalCaseWorker),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) })));
            return site.Target(site, item);
        }
    }
}
