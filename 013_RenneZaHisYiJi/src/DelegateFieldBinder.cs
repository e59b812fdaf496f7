/*
 * Binds static delegate fields at run time: a type is resolved from a TypeDef row index, and each
 * public field is filled with a delegate of that type. The delegate targets the method that the
 * field's own token maps to.
 */
using System;
using System.Reflection;

namespace RenneZa.His.YiJi
{
    internal class DelegateFieldBinder
    {
        internal static Module manifestModule;
        internal delegate void ObjectAction(object o);
        internal static void BindDelegateFields(int typeToken)
        {
            // 0x02000000 is the ECMA-335 TypeDef table tag, so typeToken is a row number within
            // this module's TypeDef table.
            Type type = manifestModule.ResolveType(0x02000000 + typeToken);
            foreach (FieldInfo fieldInfo in type.GetFields())
            {
                // A field token has tag 0x04, so adding 0x06000000 gives tag 0x0A, the MemberRef
                // table; for example 0x04000005 becomes 0x0A000005.
                MethodInfo method = (MethodInfo)manifestModule.ResolveMethod(fieldInfo.MetadataToken + 0x6000000);
                // The resolved type itself is the delegate type, and SetValue with null needs
                // every public field to be static.
                fieldInfo.SetValue(null, Delegate.CreateDelegate(type, method));
            }
        }
        public DelegateFieldBinder()
        {
        }
        static DelegateFieldBinder()
        {
            // Filled once, before BindDelegateFields can run.
            manifestModule = typeof(DelegateFieldBinder).Assembly.ManifestModule;
        }
    }
}
