/*
 * Turns the first object of a list into a short text, reading its members by name at runtime and
 * picking what to append from the type code. For "10" and "20", up to three labelled values are
 * built, each tested first with a static string method whose name comes from the string table.
 * "30" yields a single member value, and other codes yield an empty string. Two helpers build C#
 * runtime-binder call sites for the member reads and the static calls.
 */
using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Interface;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    #region 贵州银海医保
    /// <summary>
    /// 贵州银海医保
    /// </summary>
    public sealed partial class GzWelriRenYbPlug : YBBase
    {

        /// <summary>
        /// 获取和解释医保下载的配置
        /// </summary>
        /// <param name="list"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public override string ShowPropertiesString(List<object> list, string type = "10")
        {
            // A null or empty list gives an empty string, and only the first element is ever read.
            if (list == null || list.Count == 0) return "";
            dynamic v = list[0];

            if (v == null) return "";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (string.Equals(type, "10") || string.Equals(type, "20"))
            {
                // The same looked-up method name drives all three checks below, and a part is
                // appended only when its check returns false.
                string checkName = StringTable.StringLookup.Lookup(200546);

                if (!InvokeStringMember(checkName, GetMember(v, StringTable.StringLookup.Lookup(288354))))
                    sb.Append(StringTable.StringLookup.Lookup(288364)).Append(GetMember(v, StringTable.StringLookup.Lookup(288354)));

                // Concatenating with "" turns a null member into an empty string before the check;
                // the first check passes the raw value instead.
                if (!InvokeStringMember(checkName, GetMember(v, StringTable.StringLookup.Lookup(288390)) + ""))
                    sb.Append(StringTable.StringLookup.Lookup(288408)).Append(GetMember(v, StringTable.StringLookup.Lookup(288390)));

                // The third label is always written, and a looked-up fallback text replaces the
                // value when the check is true.
                sb.Append(StringTable.StringLookup.Lookup(288430));
                sb.Append(!InvokeStringMember(checkName, GetMember(v, StringTable.StringLookup.Lookup(288446)) + "")
                    ? GetMember(v, StringTable.StringLookup.Lookup(288446)) + ""
                    : StringTable.StringLookup.Lookup(125316));
            }
            else if (string.Equals(type, "30"))
            {
                // This member is appended with no check.
                sb.Append(GetMember(v, StringTable.StringLookup.Lookup(258816)));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 按名称读取动态对象的成员
        /// </summary>
        private static dynamic GetMember(object target, string name)
        {
            // A new call site is created on every call, binding with this class as access context;
            // a missing member throws RuntimeBinderException.
            var site = CallSite<Func<CallSite, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.GetMember(CSharpBinderFlags.None, name, typeof(GzWelriRenYbPlug),
                new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        /// <summary>
        /// 按名称调用 string 的静态方法
        /// </summary>
        private static dynamic InvokeStringMember(string name, object argument)
        {
            // The first argument's static-type flag binds the call to a static method on string,
            // while the second argument's runtime type chooses the overload.
            var site = CallSite<Func<CallSite, Type, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(GzWelriRenYbPlug),
                new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
            // Callers negate this dynamic result, so it must convert to bool at runtime.
            return site.Target(site, typeof(string), argument);
        }
    }
    #endregion
}
