/*
 * Builds a display string from the first item of a list by reading that item's members by name at
 * run time. LookupText supplies every member name, label, type code and method name from a
 * numbered string table. GetMemberValue, InvokeStringCheck and AppendValue each build a dynamic
 * call site, so member reads, the string check and StringBuilder calls bind against runtime types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {

        #region 界面控件值
        /// <summary>    
        /// 界面控件值    
        /// </summary>    
        /// <param name="list">要显示的数据</param>    
        /// <param name="type">结果title类型</param>    
        public override string ShowPropertiesString(List<object> list, string type = "10")
        {
            // A null or empty list, or a null first item, returns an empty string. Only list[0] is
            // ever read.
            if (list == null || list.Count == 0)
            {
                return "";
            }
            dynamic t = list[0];
            if (t == null)
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();
            // Two table codes select labelled multi-field output and a third selects a single
            // field. Any other type leaves sb empty.
            if (type == LookupText(127738) || type == LookupText(128816))
            {
                if (!InvokeStringCheck(GetMemberValue(t, LookupText(288354))))
                {
                    AppendValue(sb.Append(LookupText(288364)), GetMemberValue(t, LookupText(288354)));
                }
                // Adding "" turns the member value into a string before the check. The optional
                // field and its label appear only when the check returns false.
                if (!InvokeStringCheck(GetMemberValue(t, LookupText(288390)) + ""))
                {
                    AppendValue(sb.Append(LookupText(288408)), GetMemberValue(t, LookupText(288390)));
                }
                // This label is always written in this branch. When the check rejects the member,
                // a fixed table text follows it instead.
                sb.Append(LookupText(288430));
                AppendValue(sb, !InvokeStringCheck(GetMemberValue(t, LookupText(288446)) + "")
                    ? GetMemberValue(t, LookupText(288446)) + ""
                    : LookupText(125316));
            }
            else if (type == LookupText(128852))
            {
                // Appends the member with no label and no check.
                AppendValue(sb, GetMemberValue(t, LookupText(258816)));
            }
            return sb.ToString();

        }

        private static string LookupText(int id)
        {
            return StringTable.StringLookup.Lookup(id);
        }

        /// <summary>
        /// Creates a fresh call site on every call. The read fails at run time if the target lacks
        /// the member.
        /// </summary>
        private static dynamic GetMemberValue(object target, string memberName)
        {
            var site = CallSite<Func<CallSite, object, object>>.Create(
                Binder.GetMember(CSharpBinderFlags.None, memberName, typeof(GzOrgYbPlug),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        /// <summary>
        /// IsStaticType makes the call a static method on string, named by a table entry. Its
        /// dynamic result is negated by the callers.
        /// </summary>
        private static dynamic InvokeStringCheck(object value)
        {
            var site = CallSite<Func<CallSite, Type, object, object>>.Create(
                Binder.InvokeMember(CSharpBinderFlags.None, LookupText(200546), null, typeof(GzOrgYbPlug),
                    new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
            return site.Target(site, typeof(string), value);
        }

        /// <summary>
        /// Only value binds dynamically, so the overload follows its runtime type. ResultDiscarded
        /// drops the return.
        /// </summary>
        private static void AppendValue(StringBuilder builder, object value)
        {
            var site = CallSite<Action<CallSite, StringBuilder, object>>.Create(
                Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, LookupText(265324), null, typeof(GzOrgYbPlug),
                    new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
            site.Target(site, builder, value);
        }
        #endregion
    }
}
