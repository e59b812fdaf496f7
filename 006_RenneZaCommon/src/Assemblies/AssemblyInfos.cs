using System.Reflection;

namespace RenneZa.Common.Assemblies
{
    /// <summary>
    /// Company and title of the running program, read from its entry assembly's attributes.
    /// </summary>
    public static class AssemblyInfos
    {
        private static Assembly Entry => Assembly.GetEntryAssembly() ?? typeof(AssemblyInfos).Assembly;

        public static string Company => Entry.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company;

        public static string Title => Entry.GetCustomAttribute<AssemblyTitleAttribute>()?.Title;
    }
}
