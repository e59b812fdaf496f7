/*
 * Small helper methods that inspect or reshape values passed to them. They cover name checks on
 * inpatient and outpatient settlement records, diagnosis and surgery code selectors, string and
 * number conversions, and adding mapped values to dictionary-like objects. Several helpers reach
 * into their arguments through the three private helpers at the end, which build C# dynamic call
 * sites bound in the context of RaldaVioYbPlug. Member and method names come from StringTable
 * lookups at run time, so they are only checked when a call runs. Apart from reading the static
 * FieldValueMap, the methods keep no state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Data.Common;
using Microsoft.CSharp.RuntimeBinder;
using BribeFen.TDataDriver;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using RenneZa.Api.V2;
using RenneZa.His.YiBao.Interface;
using System.Windows;
using RenneZa.Common.Config;
using RenneZa.His.Models.Db;
using System.Web.Services.Description;
using System.Net.Http.Headers;
using RenneZa.Api.V2.Common;
using Newtonsoft.Json;
using System.Web;
using RenneZa.His.Models;
using RenneZa.Common;
using RuntimeBinder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        private sealed partial class DelegateCache
        {
            internal bool ParseBool(object c)
            {
                // Reads one member of c and passes it to a static method on string. The dynamic
                // conversion of that result to bool throws RuntimeBinderException if the member is
                // missing or the value cannot convert implicitly to bool.
                bool result = (dynamic)InvokeStaticMember(typeof(string), StringTable.StringLookup.Lookup(199342), GetDynamicMember(c, StringTable.StringLookup.Lookup(129296)));
                return result;
            }

            internal string Quote(string t)
            {
                // The same looked-up string is placed before and after t. A null t still yields
                // the two delimiters, because string concatenation treats null as empty.
                return StringTable.StringLookup.Lookup(401766) + t + StringTable.StringLookup.Lookup(401766);
            }

            internal object ReadProperty(object t)
            {
                // Two-step late binding: it reads a member of t, then calls a parameterless method
                // on that member's value. A missing name at either step throws
                // RuntimeBinderException.
                return InvokeDynamicMember(GetDynamicMember(t, StringTable.StringLookup.Lookup(401772)), StringTable.StringLookup.Lookup(212942));
            }

            internal object Passthrough(object t)
            {
                return t;
            }

            internal bool IsInpatientNameMatch(YbZyJsxx02 p)
            {
                // The constant is the receiver of Equals, so a null Name gives false instead of
                // throwing. A null p still throws NullReferenceException.
                return StringTable.StringLookup.Lookup(197748).Equals(p.Name);
            }

            internal bool IsOutpatientNameMatch(YbMzJsxx02 p)
            {
                return StringTable.StringLookup.Lookup(197748).Equals(p.Name);
            }

            internal bool IsInpatientNameEntry(YbZyJsxx02 p)
            {
                return StringTable.StringLookup.Lookup(197748).Equals(p.Name);
            }

            internal bool IsOutpatientNameEntry(YbMzJsxx02 p)
            {
                return StringTable.StringLookup.Lookup(197748).Equals(p.Name);
            }

            internal string GetIcdCode(YBDiagnosis d)
            {
                // Throws NullReferenceException for a null d rather than returning null.
                return d.ICDCode;
            }

            internal string GetSurgeryCode(YBSurgery s)
            {
                return s.Code;
            }

            internal bool IsInpatientNameRecord(YbZyJsxx02 p)
            {
                return StringTable.StringLookup.Lookup(197748).Equals(p.Name);
            }

            internal bool IsOutpatientNameRecord(YbMzJsxx02 p)
            {
                return StringTable.StringLookup.Lookup(197748).Equals(p.Name);
            }

            internal void AddMappedValues(object f)
            {
                // The dynamic cast throws RuntimeBinderException when f does not implement
                // IDictionary<string, object>, for example an ExpandoObject would pass.
                IDictionary<string, object> values = (dynamic)f;
                // Keys are copied with ToList because the loop adds entries. Enumerating the live
                // key collection while writing would throw InvalidOperationException, and added
                // keys are not revisited in this pass.
                foreach (string key in values.Keys.ToList())
                {
                    // The map is searched with the lower-cased key, while the new entry keeps the
                    // original casing. For example, key "Abc" with value 5 is looked up as "abc",
                    // and GetFieldValueByKey("abc", "5") is stored under "Abc" plus the suffix.
                    if (RaldaVioYbPlug.FieldValueMap.ContainsKey(key.ToLower()))
                    {
                        // A null value is passed on as null through ?. rather than failing in
                        // ToString. The indexer overwrites any existing suffixed entry instead of
                        // throwing on a duplicate.
                        values[key + StringTable.StringLookup.Lookup(401752)] = RaldaVioYbPlug.GetFieldValueByKey(key.ToLower(), values[key]?.ToString());
                    }
                }
            }

            internal void AddMappedFieldValues(object f)
            {
                IDictionary<string, object> values = (dynamic)f;
                foreach (string key in values.Keys.ToList())
                {
                    if (RaldaVioYbPlug.FieldValueMap.ContainsKey(key.ToLower()))
                    {
                        values[key + StringTable.StringLookup.Lookup(401752)] = RaldaVioYbPlug.GetFieldValueByKey(key.ToLower(), values[key]?.ToString());
                    }
                }
            }

            internal void AddMappedFields(object f)
            {
                IDictionary<string, object> values = (dynamic)f;
                foreach (string key in values.Keys.ToList())
                {
                    if (RaldaVioYbPlug.FieldValueMap.ContainsKey(key.ToLower()))
                    {
                        values[key + StringTable.StringLookup.Lookup(401752)] = RaldaVioYbPlug.GetFieldValueByKey(key.ToLower(), values[key]?.ToString());
                    }
                }
            }

            internal void AddMappedEntries(object f)
            {
                IDictionary<string, object> values = (dynamic)f;
                foreach (string key in values.Keys.ToList())
                {
                    if (RaldaVioYbPlug.FieldValueMap.ContainsKey(key.ToLower()))
                    {
                        values[key + StringTable.StringLookup.Lookup(401752)] = RaldaVioYbPlug.GetFieldValueByKey(key.ToLower(), values[key]?.ToString());
                    }
                }
            }

            internal void OnDataNode(DataNode dataNode)
            {
            }

            internal string ToStringValue(object p)
            {
                dynamic first = GetDynamicMember(p, StringTable.StringLookup.Lookup(206450));
                // Appending "" first forces string concatenation. Without it, numeric members 12
                // and 34 would add to 46 instead of joining to "1234".
                dynamic combined = first + "";
                // The explicit cast throws RuntimeBinderException if the combined dynamic value is
                // not a string.
                return (string)(combined + (dynamic)GetDynamicMember(p, StringTable.StringLookup.Lookup(206560)));
            }

            internal decimal ParseDecimal(object d)
            {
                // The member read from d is handed to a static NumberUtil method. Unboxing the
                // result to decimal requires a value convertible to decimal, otherwise it throws.
                return (decimal)(dynamic)InvokeStaticMember(typeof(NumberUtil), StringTable.StringLookup.Lookup(195506), GetDynamicMember(d, StringTable.StringLookup.Lookup(206700)));
            }

            internal decimal PassthroughDecimal(decimal d)
            {
                return d;
            }

            /// <summary>
            /// Each call creates a fresh CallSite, so binding is redone on every invocation rather
            /// than cached in a field.
            /// </summary>
            private static object GetDynamicMember(object target, string name)
            {
                // Binding in the context of RaldaVioYbPlug sets which members are accessible. A
                // missing member throws RuntimeBinderException when the member is read.
                var site = CallSite<Func<CallSite, object, object>>.Create(
                    RuntimeBinder.GetMember(CSharpBinderFlags.None, name, typeof(RaldaVioYbPlug),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, target);
            }

            private static object InvokeDynamicMember(object target, string name)
            {
                // A null type-argument list means a non-generic call. With only the receiver's
                // argument info, only methods taking no arguments can bind.
                var site = CallSite<Func<CallSite, object, object>>.Create(
                    RuntimeBinder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(RaldaVioYbPlug),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, target);
            }

            private static object InvokeStaticMember(Type type, string name, object argument)
            {
                // UseCompileTimeType together with IsStaticType makes the binder treat the Type
                // argument as the class itself, so a static method is called. The second argument
                // is bound by its runtime type, which chooses the overload.
                var site = CallSite<Func<CallSite, Type, object, object>>.Create(
                    RuntimeBinder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(RaldaVioYbPlug),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                return site.Target(site, type, argument);
            }
        }
    }
}
