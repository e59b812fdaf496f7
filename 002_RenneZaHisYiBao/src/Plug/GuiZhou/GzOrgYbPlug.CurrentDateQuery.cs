/*
 * Holds helper objects of GzOrgYbPlug that test a record against a date and filter a patient list
 * by a key. CurrentDateQuery reads one member of a record through late-bound dynamic calls. It
 * passes that value through a chain of runtime-resolved member calls, through DateTime and string,
 * together with strCurrDate, and returns the outcome as a bool. PatientListFilter copies its key
 * into a fresh PatientKeyFilter and hands that object's IsMatch to List.FindAll, so the key is set
 * before the predicate runs.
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
        private sealed partial class CurrentDateQuery
        {
            /// <summary>
            /// Runs six dynamic steps in a fixed order, each feeding its result to the next. Every
            /// CallSite is built once, on its first use, and kept in CallSiteCache, so later calls
            /// reuse the binding instead of creating a new one.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsCurrentDateMatch(object record)
            {
                // A null site means this step has not been bound yet, so it is created here.
                // Member names come from StringTable keys rather than literals.
                if (CallSiteCache.UnarySite95 == null)
                {
                    CallSiteCache.UnarySite95 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(287220), typeof(GzOrgYbPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                // If the record's runtime type has no member with the looked-up name, the C#
                // runtime binder throws RuntimeBinderException instead of returning null.
                object dateValue = CallSiteCache.UnarySite95.Target(CallSiteCache.UnarySite95, record);

                if (CallSiteCache.UnarySite96 == null)
                {
                    CallSiteCache.UnarySite96 = CallSite<Func<CallSite, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212942), null, typeof(GzOrgYbPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                object dateText = CallSiteCache.UnarySite96.Target(CallSiteCache.UnarySite96, dateValue);

                if (CallSiteCache.TypeGetSite97 == null)
                {
                    CallSiteCache.TypeGetSite97 = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(199298), null, typeof(GzOrgYbPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                // The first argument is flagged IsStaticType, so the member is resolved as a
                // static member of DateTime. The overload is chosen from dateText's runtime type.
                object parsedDate = CallSiteCache.TypeGetSite97.Target(CallSiteCache.TypeGetSite97, typeof(DateTime), dateText);

                if (CallSiteCache.NamedGetSite98 == null)
                {
                    CallSiteCache.NamedGetSite98 = CallSite<Func<CallSite, object, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212942), null, typeof(GzOrgYbPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null) }));
                }
                // Uses the same member-name key as the second step, but adds a constant string
                // argument from the table. That changes the argument list, so a different overload
                // can be bound.
                object formattedDate = CallSiteCache.NamedGetSite98.Target(CallSiteCache.NamedGetSite98, parsedDate, StringTable.StringLookup.Lookup(216580));

                if (CallSiteCache.TypeNamedGetSite99 == null)
                {
                    CallSiteCache.TypeNamedGetSite99 = CallSite<Func<CallSite, Type, object, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(GzOrgYbPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null) }));
                }
                // Static string member called with the reformatted value and strCurrDate.
                // strCurrDate binds by its compile-time type, the other argument by its runtime
                // type.
                object comparison = CallSiteCache.TypeNamedGetSite99.Target(CallSiteCache.TypeNamedGetSite99, typeof(string), formattedDate, strCurrDate);

                if (CallSiteCache.ToBoolSite100 == null)
                {
                    CallSiteCache.ToBoolSite100 = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(GzOrgYbPlug)));
                }
                // The comparison result is converted to bool at run time. A result that cannot
                // convert throws rather than giving false.
                return CallSiteCache.ToBoolSite100.Target(CallSiteCache.ToBoolSite100, comparison);
            }

            /// <summary>
            /// Same pipeline as IsCurrentDateMatch, except the first step reads the record member
            /// named by a different string-table key. It also keeps its own call sites, so the two
            /// methods never share a binding.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsCurrentDateMatchAlt(object record)
            {
                if (CallSiteCache.UnarySite117 == null)
                {
                    CallSiteCache.UnarySite117 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(427238), typeof(GzOrgYbPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                object dateValue = CallSiteCache.UnarySite117.Target(CallSiteCache.UnarySite117, record);

                if (CallSiteCache.UnarySite118 == null)
                {
                    CallSiteCache.UnarySite118 = CallSite<Func<CallSite, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212942), null, typeof(GzOrgYbPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                object dateText = CallSiteCache.UnarySite118.Target(CallSiteCache.UnarySite118, dateValue);

                if (CallSiteCache.TypeGetSite119 == null)
                {
                    CallSiteCache.TypeGetSite119 = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(199298), null, typeof(GzOrgYbPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                object parsedDate = CallSiteCache.TypeGetSite119.Target(CallSiteCache.TypeGetSite119, typeof(DateTime), dateText);

                if (CallSiteCache.NamedGetSite120 == null)
                {
                    CallSiteCache.NamedGetSite120 = CallSite<Func<CallSite, object, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212942), null, typeof(GzOrgYbPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null) }));
                }
                object formattedDate = CallSiteCache.NamedGetSite120.Target(CallSiteCache.NamedGetSite120, parsedDate, StringTable.StringLookup.Lookup(216580));

                if (CallSiteCache.TypeNamedGetSite121 == null)
                {
                    CallSiteCache.TypeNamedGetSite121 = CallSite<Func<CallSite, Type, object, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(GzOrgYbPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null) }));
                }
                object comparison = CallSiteCache.TypeNamedGetSite121.Target(CallSiteCache.TypeNamedGetSite121, typeof(string), formattedDate, strCurrDate);

                if (CallSiteCache.ToBoolSite122 == null)
                {
                    CallSiteCache.ToBoolSite122 = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(GzOrgYbPlug)));
                }
                return CallSiteCache.ToBoolSite122.Target(CallSiteCache.ToBoolSite122, comparison);
            }
        }

        private sealed class PatientListFilter
        {
            /// <summary>
            /// Set from outside this class and may be null. FilterPatients returns it directly when
            /// no key is given.
            /// </summary>
            public List<RenneZa.His.YiBao.Model.YBZhuYuanPatientQueryPatient> patients;

            /// <summary>
            /// Returns either the whole stored list or a new list holding only the entries whose
            /// IsMatch result is true for the given key.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal List<RenneZa.His.YiBao.Model.YBZhuYuanPatientQueryPatient> FilterPatients(string key)
            {
                // A new PatientKeyFilter per call keeps each call's key separate, because FindAll
                // reads the key through this instance.
                PatientKeyFilter keyFilter = new PatientKeyFilter();
                keyFilter.key = key;
                // A null or empty key skips filtering and returns the stored list itself, not a
                // copy. Changes made to the result therefore also change patients.
                if (string.IsNullOrEmpty(keyFilter.key))
                {
                    return this.patients;
                }
                // FindAll builds a new list of the patients for which keyFilter.IsMatch is true.
                // If patients is null, the ?. yields null instead of throwing. For example, three
                // patients and a key matching one give a one-element list, while patients still
                // holds three.
                return this.patients?.FindAll(new Predicate<RenneZa.His.YiBao.Model.YBZhuYuanPatientQueryPatient>(keyFilter.IsMatch));
            }
        }

        private sealed partial class PatientKeyFilter
        {
            /// <summary>
            /// Written by FilterPatients before IsMatch is handed to FindAll, and read only through
            /// that predicate during the search.
            /// </summary>
            public string key;
        }
    }
}
