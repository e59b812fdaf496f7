using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace RenneZa.Main.Commons;

/// <summary>
/// Loads the parts' assemblies that stand beside the exe, so that a menu link naming a page of a part
/// that nothing has touched yet is found by TreeMenu.GetTypeByName, online and offline. They go into
/// the default load context, as the exe's own references do.
/// </summary>
public static class PartAssemblies
{
	private static bool loaded;

	public static void LoadFromFolder(string folder)
	{
		if (loaded)
		{
			return;
		}
		var names = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name).ToList();
		foreach (string file in Directory.GetFiles(folder, "RenneZa.*.dll"))
		{
			AssemblyName name = AssemblyName.GetAssemblyName(file);
			if (!names.Contains(name.Name, StringComparer.OrdinalIgnoreCase))
			{
				Assembly.Load(name);
			}
		}
		loaded = true;
	}
}
