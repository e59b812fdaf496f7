/*
 * Appends a fixed block of request text to the shared requestBuilder, filling it with values read
 * by name from an item whose type is known only at runtime. Every label, wrapper and member name
 * is fetched from StringTable.StringLookup by numeric key. AppendRequestFields relies on
 * ReadMember to fetch each value and on ToNumber to convert five of them before rounding.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : RenneZa.His.YiBao.Interface.YBBase
    {
        private sealed partial class RequestState
        {
            internal void AppendRequestFields(object item)
            {
                // Opening line of the block; the closing line at the end must stay paired with it.
                requestBuilder.Append(StringTable.StringLookup.Lookup(246034)).AppendLine();

                // The first field goes in as read, with no numeric conversion or rounding.
                requestBuilder.Append(StringTable.StringLookup.Lookup(430066))
                    .Append(ReadMember(item, StringTable.StringLookup.Lookup(399286)))
                    .Append(StringTable.StringLookup.Lookup(430096)).AppendLine();

                // Math.Round binds at runtime to the type ToNumber returns; for a decimal, 2.345
                // becomes 2.34, since midpoints round to even by default.
                requestBuilder.Append(StringTable.StringLookup.Lookup(430128))
                    .Append(Math.Round(ToNumber(ReadMember(item, StringTable.StringLookup.Lookup(399336))), 2))
                    .Append(StringTable.StringLookup.Lookup(430156)).AppendLine();

                requestBuilder.Append(StringTable.StringLookup.Lookup(430172))
                    .Append(Math.Round(ToNumber(ReadMember(item, StringTable.StringLookup.Lookup(399372))), 2))
                    .Append(StringTable.StringLookup.Lookup(430202)).AppendLine();

                requestBuilder.Append(StringTable.StringLookup.Lookup(430234))
                    .Append(Math.Round(ToNumber(ReadMember(item, StringTable.StringLookup.Lookup(399424))), 2))
                    .Append(StringTable.StringLookup.Lookup(430258)).AppendLine();

                requestBuilder.Append(StringTable.StringLookup.Lookup(430284))
                    .Append(Math.Round(ToNumber(ReadMember(item, StringTable.StringLookup.Lookup(243580))), 2))
                    .Append(StringTable.StringLookup.Lookup(430326)).AppendLine();

                requestBuilder.Append(StringTable.StringLookup.Lookup(430370))
                    .Append(Math.Round(ToNumber(ReadMember(item, StringTable.StringLookup.Lookup(399500))), 2))
                    .Append(StringTable.StringLookup.Lookup(430392)).AppendLine();

                // Closing line that matches the opening one, so the appended block is balanced.
                requestBuilder.Append(StringTable.StringLookup.Lookup(246054)).AppendLine();
            }

            /// <summary>
            /// 读取动态对象的成员值
            /// </summary>
            private static dynamic ReadMember(object source, string memberName)
            {
                // The binder resolves the member by name against the runtime type of source, with
                // GzWelriRenYbPlug as the access context.
                CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                    Binder.GetMember(CSharpBinderFlags.None, memberName, typeof(GzWelriRenYbPlug),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                // A missing member or a null source throws RuntimeBinderException here.
                return site.Target(site, source);
            }

            /// <summary>
            /// 通过 NumberUtil 转换为数值
            /// </summary>
            private static dynamic ToNumber(object value)
            {
                // IsStaticType makes the binder treat the first argument as the type itself, so
                // the named method is called statically on NumberUtil.
                CallSite<Func<CallSite, Type, object, object>> site = CallSite<Func<CallSite, Type, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(195506), null, typeof(GzWelriRenYbPlug),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                return site.Target(site, typeof(NumberUtil), value);
            }
        }
    }
}
