/*
 * Fills each public field of a type with a delegate. The type is resolved from a token offset by a
 * fixed base in this assembly's manifest module, and each target method's token is the field's own
 * metadata token plus another fixed constant.
 */
using System;
using System.Reflection;
using System.Security;
using System.Runtime.CompilerServices;

namespace DelegateBinding
{
	internal class DelegateFieldBinder
	{
		/// <summary>
		/// Set once by the static constructor, so every binding call resolves against the same
		/// module.
		/// </summary>
		internal static Module ManifestModule;

		static DelegateFieldBinder()
		{
			ManifestModule = typeof(DelegateFieldBinder).Assembly.ManifestModule;
		}

		internal static void BindDelegateFields(int typeToken)
		{
			Type type = DelegateFieldBinder.ManifestModule.ResolveType(33554432 + typeToken);
			FieldInfo[] fields = type.GetFields();
			foreach (FieldInfo fieldInfo in fields)
			{
				MethodInfo methodInfo = (MethodInfo)DelegateFieldBinder.ManifestModule.ResolveMethod(fieldInfo.MetadataToken + 100663296);
				fieldInfo.SetValue(null, Delegate.CreateDelegate(type, methodInfo));
			}
		}

		internal delegate void ObjectAction(object o);
	}
}
