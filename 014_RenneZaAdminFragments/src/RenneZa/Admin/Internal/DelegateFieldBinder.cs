using System;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;

namespace RenneZa.Admin.Internal
{

	internal class DelegateFieldBinder
	{

		internal static Module module;

		static DelegateFieldBinder()
		{
			module = typeof(DelegateFieldBinder).Assembly.ManifestModule;
		}

		internal delegate void ObjectHandler(object o);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void BindFields(int typemdt)
		{
			Type typeFromHandle=module.ResolveType(33554432+ typemdt);
			foreach (FieldInfo fieldInfo in typeFromHandle.GetFields())
			{
				// Each target method is found from the field's own token plus a fixed offset, so
				// the two must stay aligned.
				MethodInfo method=(MethodInfo)module.ResolveMethod(fieldInfo.MetadataToken + 100663296);
				// A null target requires static fields.
				fieldInfo.SetValue(null, Delegate.CreateDelegate(typeFromHandle, method));
			}
		}
	}

}
