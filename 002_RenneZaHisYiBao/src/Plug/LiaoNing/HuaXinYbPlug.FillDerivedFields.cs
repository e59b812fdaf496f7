/*
 * Derives three members of a dynamic object by late binding. FillDerivedFields reads each source
 * member with GetDynamicMember and transforms it, either through a string method called on a text
 * constant (InvokeOnText) or through a method of this class (InvokeOwnMethod). It then writes the
 * result back with SetDynamicMember. All names come from StringTable lookups and are bound at run
 * time against the object's actual type, so a failed binding throws RuntimeBinderException.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        #region 派生字段
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillDerivedFields(object p)
        {
            // The InvokeOnText result is cast to dynamic, so the condition is checked at run time
            // and must convert to bool. Only one of the two lookup strings is stored.
            SetDynamicMember(p, StringTable.StringLookup.Lookup(206370),
                (dynamic)InvokeOnText(StringTable.StringLookup.Lookup(804), StringTable.StringLookup.Lookup(212564), GetDynamicMember(p, StringTable.StringLookup.Lookup(216342)))
                    ? StringTable.StringLookup.Lookup(129544)
                    : StringTable.StringLookup.Lookup(129564));
            // This and the next assignment call the same method name (lookup key 212722), each
            // with a different text constant and source member.
            SetDynamicMember(p, StringTable.StringLookup.Lookup(206596),
                InvokeOwnMethod(StringTable.StringLookup.Lookup(212722), StringTable.StringLookup.Lookup(131102), GetDynamicMember(p, StringTable.StringLookup.Lookup(216316))));
            SetDynamicMember(p, StringTable.StringLookup.Lookup(206638),
                InvokeOwnMethod(StringTable.StringLookup.Lookup(212722), StringTable.StringLookup.Lookup(129524), GetDynamicMember(p, StringTable.StringLookup.Lookup(216358))));
        }

        /// <summary>
        /// 按名称读取动态对象的成员
        /// </summary>
        private static object GetDynamicMember(object target, string name)
        {
            // A new call site is created on every call rather than cached. typeof(HuaXinYbPlug) is
            // the access context, so members visible to this class can be bound.
            var site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, name, typeof(HuaXinYbPlug),
                new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        /// <summary>
        /// 按名称设置动态对象的成员
        /// </summary>
        private static void SetDynamicMember(object target, string name, object value)
        {
            var site = CallSite<Func<CallSite, object, object, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, name, typeof(HuaXinYbPlug),
                new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            site.Target(site, target, value);
        }

        /// <summary>
        /// 以文本常量为对象，按名称调用方法
        /// </summary>
        private static object InvokeOnText(string text, string methodName, object argument)
        {
            // The receiver is bound as a string constant, so methodName must be a string instance
            // method that accepts the argument's runtime type.
            var site = CallSite<Func<CallSite, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, methodName, null, typeof(HuaXinYbPlug),
                new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
            return site.Target(site, text, argument);
        }

        /// <summary>
        /// 按名称调用本类的方法
        /// </summary>
        private object InvokeOwnMethod(string methodName, string text, object argument)
        {
            // InvokeSimpleName binds like an unqualified call written inside the class, so
            // methodName can resolve to its private instance or static methods.
            var site = CallSite<Func<CallSite, HuaXinYbPlug, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.InvokeSimpleName, methodName, null, typeof(HuaXinYbPlug),
                new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
            return site.Target(site, this, text, argument);
        }
        #endregion
    }
}
