/*
 * Builds one line of text from a record read through dynamic binding: five member values, read by
 * name, go into the format, plus one sum of seven numeric members, and the format string comes
 * from the string table. GetValue reads a member by a looked-up name, and ToNumber passes such a
 * value to a static NumberUtil method, so all types are settled at run time.
 */
using System;
using System.Windows;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.His.YiBao.Interface;
using RenneZa.Common.Util;
using System.Web.UI;
using Newtonsoft.Json;
using log4net;
using Renneza.Service.Client;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        private sealed partial class AmountCalculator
        {
            
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal string FormatRecord(object d)
            {
                // The looked-up format must hold placeholders {0} to {5}, because the array has
                // six items. Slot 4 is the sum, and its additions are bound at run time on what
                // ToNumber returns. Any missing member throws before formatting, so no partial
                // text is produced.
                return string.Format(StringTable.StringLookup.Lookup(430012), new object[6]
                {
                GetValue(d, 308024),
                GetValue(d, 302686),
                GetValue(d, 297706),
                GetValue(d, 297774),
                ToNumber(d, 297888) + ToNumber(d, 297928) + ToNumber(d, 297964) + ToNumber(d, 308098) + ToNumber(d, 308126) + ToNumber(d, 308154) + ToNumber(d, 308182),
                GetValue(d, 297722)
                });
            }

            private static object GetValue(object target, int nameKey)
            {
                // A new call site is built on every read, with no caching. A member name the
                // record lacks throws RuntimeBinderException, and access is judged as from
                // GzWelriRenYbPlug.
                CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                    Microsoft.CSharp.RuntimeBinder.Binder.GetMember(
                        CSharpBinderFlags.None,
                        StringTable.StringLookup.Lookup(nameKey),
                        typeof(GzWelriRenYbPlug),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                // Invoking Target binds the member read against the record's runtime type.
                return site.Target(site, target);
            }

            private static dynamic ToNumber(object target, int nameKey)
            {
                // The first argument's flags make the binder treat the passed Type as a static
                // class, so this is a static call on NumberUtil.
                CallSite<Func<CallSite, Type, object, object>> site = CallSite<Func<CallSite, Type, object, object>>.Create(
                    Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(
                        CSharpBinderFlags.None,
                        StringTable.StringLookup.Lookup(195506),
                        null,
                        typeof(GzWelriRenYbPlug),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                // The member value is the only argument, so the overload is chosen by that value's
                // runtime type.
                return site.Target(site, typeof(RenneZa.Common.Util.NumberUtil), GetValue(target, nameKey));
            }
        }
    }
}
