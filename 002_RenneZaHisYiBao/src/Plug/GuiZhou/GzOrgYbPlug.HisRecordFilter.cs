/*
 * Flags patient objects and filters HIS records by reading and writing members that are bound at
 * run time through dynamic call sites. MatchAndUpdatePatient sets a flag member on dp. It then
 * searches ybPatients with a predicate supplied by PayloadHolder and sets the same flag on the
 * match. HisRecordFilter.Matches reads two members of a record and compares each one with a Params
 * entry through a static string method resolved at run time. Each binding is built once into a
 * static call site and reused by later calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        private sealed partial class PatientListHolder
        {
            /// <summary>
            /// Created on the first SetFlag call and shared by every target, whatever its runtime
            /// type.
            /// </summary>
            private static CallSite<Func<CallSite, object, string, object>> setFlagSite;

            internal void MatchAndUpdatePatient(object dp)
            {
                // PayloadHolder takes dp as Payload and supplies the Evaluate predicate passed to
                // Find below.
                PayloadHolder holder = new PayloadHolder();
                holder.Payload = dp;
                // dp is flagged before the search, so it is flagged even when no list entry
                // matches.
                SetFlag(holder.Payload);
                object matched = ybPatients.Find(new Predicate<object>(holder.Evaluate));
                if (matched != null)
                {
                    SetFlag(matched);
                }
            }

            private static void SetFlag(object target)
            {
                if (setFlagSite == null)
                {
                    setFlagSite = CallSite<Func<CallSite, object, string, object>>.Create(
                        Binder.SetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212590), typeof(GzOrgYbPlug),
                            new CSharpArgumentInfo[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                            }));
                }
                // The member name and the assigned value both come from StringLookup. The value is
                // bound as a constant string and the target by its runtime type.
                setFlagSite.Target(setFlagSite, target, StringTable.StringLookup.Lookup(212580));
            }
        }

        /// <summary>
        /// Params must contain both keys read in Matches before Matches is called.
        /// </summary>
        private sealed class HisRecordFilter
        {
            public IDictionary<string, object> Params;

            /// <summary>
            /// Each member read has its own cache, passed by reference into GetMember.
            /// </summary>
            private static CallSite<Func<CallSite, object, object>> firstMemberSite;
            private static CallSite<Func<CallSite, object, object>> secondMemberSite;
            private static CallSite<Func<CallSite, Type, object, object, object>> compareSite;

            internal bool Matches(object his)
            {
                dynamic first = Compare(GetMember(ref firstMemberSite, 206560, his), Params[StringTable.StringLookup.Lookup(198012)]);
                // With dynamic &&, the second comparison runs only when the first result is not
                // false. The combined result is converted to bool on return.
                return first && Compare(GetMember(ref secondMemberSite, 206450, his), Params[StringTable.StringLookup.Lookup(198024)]);
            }

            /// <summary>
            /// On first use, the site is created through the ref parameter and stored in the
            /// caller's static field.
            /// </summary>
            private static object GetMember(ref CallSite<Func<CallSite, object, object>> site, int nameKey, object target)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, object, object>>.Create(
                        Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameKey), typeof(GzOrgYbPlug),
                            new CSharpArgumentInfo[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                }
                return site.Target(site, target);
            }

            private static dynamic Compare(object memberValue, object paramValue)
            {
                if (compareSite == null)
                {
                    compareSite = CallSite<Func<CallSite, Type, object, object, object>>.Create(
                        Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(GzOrgYbPlug),
                            new CSharpArgumentInfo[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
                            }));
                }
                // Passing typeof(string) as a static-type argument makes this a call to a static
                // String method named by lookup 212564. The member value is bound by its runtime
                // type and the filter value as object.
                return compareSite.Target(compareSite, typeof(string), memberValue, paramValue);
            }
        }

        private sealed partial class PayloadHolder
        {
            /// <summary>
            /// Set by MatchAndUpdatePatient before the holder's predicate is used.
            /// </summary>
            public object Payload;
        }
    }
}
