/*
 * Decides whether a row object passes a filter by reading two of its members at runtime and
 * passing their text to a static string method chosen by name. Member reads go through
 * GetMemberValue and the string call goes through InvokeStringMethod. Each helper creates its
 * dynamic call site on first use and keeps it in a static field.
 */
using System;
using System.Linq;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Models;
using System.Windows;
using Newtonsoft.Json;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoSettlementViewModel : ModalViewModel
    {
        /// <summary>
        /// Both reads of the first member in EvaluateCondition share this site, because a site
        /// keeps the member name it was created with.
        /// </summary>
        private static CallSite<Func<CallSite, object, object>> conditionMemberSite;
        private static CallSite<Func<CallSite, object, object>> dateMemberSite;
        private static CallSite<Func<CallSite, Type, object, string, object>> stringMethodSite;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool EvaluateCondition(object t)
        {
            // Concatenating with an empty string turns the member value, null included, into text
            // before the string method receives it.
            dynamic matched = InvokeStringMethod(GetMemberValue(ref conditionMemberSite, StringTable.StringLookup.Lookup(307450), t) + "", StringTable.StringLookup.Lookup(299120));
            // Dynamic || skips this second test when the first one already returned true.
            matched = matched || InvokeStringMethod(GetMemberValue(ref conditionMemberSite, StringTable.StringLookup.Lookup(307450), t) + "", StringTable.StringLookup.Lookup(299150));
            // This test runs only when one of the first two tests matched. It passes the second
            // member's text together with Begin, formatted with a looked-up pattern.
            dynamic result = matched && InvokeStringMethod(GetMemberValue(ref dateMemberSite, StringTable.StringLookup.Lookup(298066), t) + "", Begin.ToString(StringTable.StringLookup.Lookup(216166)));
            // The cast throws at runtime if the string method's result cannot convert to bool.
            return (bool)result;
        }

        private static object GetMemberValue(ref CallSite<Func<CallSite, object, object>> site, string memberName, object target)
        {
            // Once this site exists it is reused on every later call, so memberName only counts on
            // the first call for each site field.
            if (site == null)
            {
                site = CallSite<Func<CallSite, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.GetMember(CSharpBinderFlags.None, memberName, typeof(YiBaoSettlementViewModel), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            }
            return site.Target(site, target);
        }

        private static object InvokeStringMethod(string value, string argument)
        {
            if (stringMethodSite == null)
            {
                // The first argument is flagged as a static type, which makes this a call to a
                // static method on string. The value is bound at runtime and the argument is bound
                // as string.
                stringMethodSite = CallSite<Func<CallSite, Type, object, string, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(YiBaoSettlementViewModel), new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
                }));
            }
            return stringMethodSite.Target(stringMethodSite, typeof(string), value, argument);
        }
    }
}
