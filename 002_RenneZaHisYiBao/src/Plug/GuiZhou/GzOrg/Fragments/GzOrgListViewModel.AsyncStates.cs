/*
 * Projects dynamic rows into anonymous objects and decides whether a row matches a stored record.
 * Convert copies twelve members from each row. The nested AsyncStates class reads members
 * late-bound, using names looked up from StringTable by numeric key, and sends each pair of values
 * to a method on Owner. Call sites are cached in static fields, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Each dynamic row becomes an anonymous object holding the values of these twelve members,
        /// read when the projection runs. ToList builds the whole list at once.
        /// </summary>
        protected override List<object> Convert(IEnumerable<dynamic> list)
        {
            return list.Select(c => (object)new
            {
                c.medfee_sumamt,
                c.hifp_pay,
                c.acct_pay,
                c.acct_balance,
                c.clr_stas_ind,
                c.mid_year_ind,
                c.oindi_ownpay,
                c.mras,
                c.mrass,
                c.mrarpt,
                c.fpby,
                c.flhdcrst
            }).ToList();
        }

        private sealed partial class AsyncStates
        {
            /// <summary>
            /// Holds one GetMember site per string-table key. The dictionary is static, so it is
            /// locked before every lookup or insert.
            /// </summary>
            private static readonly Dictionary<int, CallSite<Func<CallSite, object, object>>> valueSites = new Dictionary<int, CallSite<Func<CallSite, object, object>>>();
            /// <summary>
            /// Holds one static-invocation site per target type. Every site invokes the same
            /// looked-up method name.
            /// </summary>
            private static readonly Dictionary<Type, CallSite<Func<CallSite, Type, object, object>>> staticSites = new Dictionary<Type, CallSite<Func<CallSite, Type, object, object>>>();
            /// <summary>
            /// Created on the first CallOwner call and reused after that.
            /// </summary>
            private static CallSite<Func<CallSite, GzOrgListViewModel, object, object, object>> ownerSite;

            /// <summary>
            /// Returns true when either of the first two comparisons succeeds. Otherwise both
            /// converted comparisons must succeed.
            /// </summary>
            internal bool EvaluateFilter(object c)
            {
                object record = rec;
                // Passes the row's value as it is and the record's value as text. The dynamic ||
                // skips the second call when the first is true.
                dynamic matched = CallOwner(GetValue(c, 195686), ToText(GetValue(record, 233654)))
                    || CallOwner(GetValue(c, 198674), ToText(GetValue(record, 234492)));
                // Runs only when matched is false. Both sides go through CallStatic on decimal for
                // the first pair and on int for the second.
                return matched
                    || (CallOwner(CallStatic(typeof(decimal), ToText(GetValue(c, 195774))), CallStatic(typeof(decimal), ToText(GetValue(record, 270252))))
                        && CallOwner(CallStatic(typeof(int), ToText(GetValue(c, 195764))), CallStatic(typeof(int), ToText(GetValue(record, 270242)))));
            }

            private static object ToText(object value)
            {
                // Concatenating with an empty string produces the value's string form.
                return (dynamic)value + "";
            }

            private static object GetValue(object target, int key)
            {
                CallSite<Func<CallSite, object, object>> site;
                lock (valueSites)
                {
                    if (!valueSites.TryGetValue(key, out site))
                    {
                        site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(key), typeof(GzOrgListViewModel), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                        valueSites[key] = site;
                    }
                }
                // Runs outside the lock, so the lock covers only finding or creating the site.
                return site.Target(site, target);
            }

            /// <summary>
            /// Invokes a static method on type with one argument.
            /// </summary>
            private static object CallStatic(Type type, object argument)
            {
                CallSite<Func<CallSite, Type, object, object>> site;
                lock (staticSites)
                {
                    if (!staticSites.TryGetValue(type, out site))
                    {
                        site = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(199298), null, typeof(GzOrgListViewModel), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                        staticSites[type] = site;
                    }
                }
                return site.Target(site, type, argument);
            }

            private dynamic CallOwner(object left, object right)
            {
                if (ownerSite == null)
                {
                    ownerSite = CallSite<Func<CallSite, GzOrgListViewModel, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.InvokeSimpleName, StringTable.StringLookup.Lookup(212564), null, typeof(GzOrgListViewModel), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                // Invokes a method on Owner by simple name with the two values.
                return ownerSite.Target(ownerSite, Owner, left, right);
            }
        }
    }
}
