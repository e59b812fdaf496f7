/*
 * Makes the cost items for one patient ready to upload. It calls a static request method on
 * FenlaZoApi, awaits the dictionary it returns and pulls out the item collection. Each item is
 * then changed in place: its department is matched against the cached departments, and its dosage
 * form, route, frequency and usage are mapped through this view model's lookup tables, with fixed
 * fallback values when no mapping applies. Members are read, written and invoked through
 * hand-built dynamic call sites, and these sites are cached per member name in static concurrent
 * dictionaries that every instance shares.
 */
namespace RenneZa.His.YiBao.Fragments
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Microsoft.CSharp.RuntimeBinder;
    using RenneZa.Api.V2.His.Api;
    using RenneZa.Common;
    using RenneZa.Common.Fragments;
    using RenneZa.His.Common;
    using RenneZa.His.Common.HisCache;
    using RenneZa.His.YiBao.Model;

    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        /// <summary>
        /// There is one cache per call-site delegate shape, because a site's delegate type fixes
        /// how many arguments it takes and their types. Each cache is keyed only by the member
        /// name, so the first call for a name creates its site and later calls reuse it.
        /// ConcurrentDictionary.GetOrAdd may run the factory more than once in a race, but only one
        /// site is stored.
        /// </summary>
        private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>> getMemberSites = new ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>>();
        private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, object, object, object>>> setMemberSites = new ConcurrentDictionary<string, CallSite<Func<CallSite, object, object, object>>>();
        private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>> invokeSites = new ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>>();
        private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, object, object, object>>> invokeWithArgSites = new ConcurrentDictionary<string, CallSite<Func<CallSite, object, object, object>>>();
        private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, Type, object, object>>> staticInvokeSites = new ConcurrentDictionary<string, CallSite<Func<CallSite, Type, object, object>>>();
        private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, Type, string, object, object, object>>> staticRequestSites = new ConcurrentDictionary<string, CallSite<Func<CallSite, Type, string, object, object, object>>>();

        /// <summary>
        /// Sends a request for the patient's cost details, then rewrites each returned item in
        /// place. The same dictionary it received is returned.
        /// </summary>
        public async Task<Dictionary<string, object>> UploadSingle(object patient)
        {
            // The first argument is the hospital code. The second and third are two members read
            // from the patient. The method name is looked up at run time.
            object request = DynamicInvokeStatic(
                typeof(FenlaZoApi),
                StringTable.StringLookup.Lookup(439974),
                global::RenneZa.His.Common.His.his.HospitalCode,
                DynamicGet(patient, StringTable.StringLookup.Lookup(439758)),
                DynamicGet(patient, StringTable.StringLookup.Lookup(248230)));
            // The request is awaited as dynamic, so any awaitable result works. The awaited value
            // must convert to Dictionary<string, object>, or the conversion throws at run time.
            Dictionary<string, object> result = await (dynamic)request;

            dynamic costItems = result[StringTable.StringLookup.Lookup(407138)];
            // Loads the department cache and takes a list snapshot of jx_map once, before the
            // loop, so every item searches the same data.
            List<CachedDepartment> departments = LocalCachedQuery<CachedDepartment>.New().Query();
            List<KeyValuePair<string, string>> jx_list = this.jx_map.ToList();

            foreach (object item in costItems)
            {
                // A new matcher and filter are made per item because each one holds the current
                // item that its Matches predicate compares against.
                DepartmentCodeMatcher matcher = new DepartmentCodeMatcher();
                matcher.Owner = this;
                matcher.item = item;
                DosformFilter filter = new DosformFilter();
                filter.Matcher = matcher;

                // List.Find returns null when no department matches. In that case the item's two
                // department members keep whatever values they already had.
                CachedDepartment department = departments.Find(matcher.Matches);
                if (department != null)
                {
                    DynamicSet(item, StringTable.StringLookup.Lookup(439704), department.NhCode);
                    DynamicSet(item, StringTable.StringLookup.Lookup(440000), department.NhName);
                }

                filter.drug_dosform = MemberText(item, StringTable.StringLookup.Lookup(134200));
                // The dosage form is mapped only when it is non-blank and the looked-up jx_map
                // method returns true for it. Otherwise the item gets fixed values for the form
                // and for a second member.
                if (!IsBlank(filter.drug_dosform) && (bool)DynamicInvoke(this.jx_map, StringTable.StringLookup.Lookup(311366), filter.drug_dosform))
                {
                    KeyValuePair<string, string> pair = jx_list.Find(filter.Matches);
                    DynamicSet(item, StringTable.StringLookup.Lookup(134200), pair.Key);
                }
                else
                {
                    DynamicSet(item, StringTable.StringLookup.Lookup(134200), StringTable.StringLookup.Lookup(139198));
                    DynamicSet(item, StringTable.StringLookup.Lookup(232422), StringTable.StringLookup.Lookup(135022));
                }

                object route = MemberText(item, StringTable.StringLookup.Lookup(232618));
                // The route follows the same pattern. A mapped route is used a second time as the
                // key into gei_yao_dict, and that key must exist there, or the indexer throws.
                if (!IsBlank(route) && (bool)DynamicInvoke(this.gei_yao, StringTable.StringLookup.Lookup(402618), route))
                {
                    DynamicSet(item, StringTable.StringLookup.Lookup(232618), this.gei_yao[(string)route]);
                    DynamicSet(item, StringTable.StringLookup.Lookup(416000), this.gei_yao_dict[this.gei_yao[(string)route]]);
                }
                else
                {
                    DynamicSet(item, StringTable.StringLookup.Lookup(232618), StringTable.StringLookup.Lookup(125178));
                    DynamicSet(item, StringTable.StringLookup.Lookup(416000), StringTable.StringLookup.Lookup(164078));
                }

                object frequency = MemberText(item, StringTable.StringLookup.Lookup(232482));
                // Frequency has three outcomes. A mapped value is replaced by its mapping, a
                // non-blank unmapped value gets one fixed value, and a blank one gets another.
                if (!IsBlank(frequency) && (bool)DynamicInvoke(this.frqu_map, StringTable.StringLookup.Lookup(402618), frequency))
                {
                    DynamicSet(item, StringTable.StringLookup.Lookup(232482), this.frqu_map[(string)frequency]);
                }
                else if (!IsBlank(frequency))
                {
                    DynamicSet(item, StringTable.StringLookup.Lookup(232482), StringTable.StringLookup.Lookup(141698));
                }
                else
                {
                    DynamicSet(item, StringTable.StringLookup.Lookup(232482), StringTable.StringLookup.Lookup(193582));
                }

                object usage = MemberText(item, StringTable.StringLookup.Lookup(415820));
                // A blank usage gets the same fallback value that a blank frequency gets.
                if (IsBlank(usage))
                {
                    DynamicSet(item, StringTable.StringLookup.Lookup(415820), StringTable.StringLookup.Lookup(193582));
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null for a null member. For anything else it returns the result of calling the
        /// member's looked-up parameterless method, so later blank checks and map lookups work on
        /// that result and not on the raw member.
        /// </summary>
        private static object MemberText(object target, string name)
        {
            object value = DynamicGet(target, name);
            if (value == null)
            {
                return null;
            }
            return DynamicInvoke(value, StringTable.StringLookup.Lookup(212942));
        }

        private static bool IsBlank(object value)
        {
            // Calls a static method on string, named by lookup, with the value, and casts the
            // result to bool. A result that is not a bool throws.
            return (bool)DynamicInvokeStatic(typeof(string), StringTable.StringLookup.Lookup(199342), value);
        }

        private static CSharpArgumentInfo DynamicArg()
        {
            // Flags of None make the binder use the argument's run-time type.
            return CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null);
        }

        private static CSharpArgumentInfo StaticTypeArg()
        {
            // Marks the argument as a type whose static member is being invoked, not as an
            // instance receiver.
            return CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null);
        }

        private static object DynamicGet(object target, string name)
        {
            // Binds with this class as the access context, so member visibility is checked as if
            // the code were written inside this class.
            CallSite<Func<CallSite, object, object>> site = getMemberSites.GetOrAdd(name, n =>
                CallSite<Func<CallSite, object, object>>.Create(
                    Binder.GetMember(CSharpBinderFlags.None, n, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new[] { DynamicArg() })));
            return site.Target(site, target);
        }

        private static void DynamicSet(object target, string name, object value)
        {
            CallSite<Func<CallSite, object, object, object>> site = setMemberSites.GetOrAdd(name, n =>
                CallSite<Func<CallSite, object, object, object>>.Create(
                    Binder.SetMember(CSharpBinderFlags.None, n, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new[] { DynamicArg(), DynamicArg() })));
            // The setter site's return value is thrown away. Only the side effect on the target
            // matters.
            site.Target(site, target, value);
        }

        private static object DynamicInvoke(object target, string name)
        {
            CallSite<Func<CallSite, object, object>> site = invokeSites.GetOrAdd(name, n =>
                CallSite<Func<CallSite, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, n, null, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new[] { DynamicArg() })));
            return site.Target(site, target);
        }

        private static object DynamicInvoke(object target, string name, object argument)
        {
            // This cache is separate from invokeSites, so a name called with and without an
            // argument gets two distinct sites.
            CallSite<Func<CallSite, object, object, object>> site = invokeWithArgSites.GetOrAdd(name, n =>
                CallSite<Func<CallSite, object, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, n, null, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new[] { DynamicArg(), DynamicArg() })));
            return site.Target(site, target, argument);
        }

        private static object DynamicInvokeStatic(Type type, string name, object argument)
        {
            CallSite<Func<CallSite, Type, object, object>> site = staticInvokeSites.GetOrAdd(name, n =>
                CallSite<Func<CallSite, Type, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, n, null, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new[] { StaticTypeArg(), DynamicArg() })));
            return site.Target(site, type, argument);
        }

        private static object DynamicInvokeStatic(Type type, string name, string code, object first, object second)
        {
            // The code argument uses its compile-time type, string, while first and second bind by
            // their run-time types. The receiver is the static type that is passed in.
            CallSite<Func<CallSite, Type, string, object, object, object>> site = staticRequestSites.GetOrAdd(name, n =>
                CallSite<Func<CallSite, Type, string, object, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, n, null, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new[]
                    {
                        StaticTypeArg(),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                        DynamicArg(),
                        DynamicArg()
                    })));
            return site.Target(site, type, code, first, second);
        }
    }
}
