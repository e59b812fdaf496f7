using System.Reflection;

namespace RenneZa.Common
{
    public static class MethodBaseExtension
    {
        /// <summary>
        /// The property name of an accessor ("get_Id"/"set_Id" give "Id"); other methods give
        /// their own name.
        /// </summary>
        public static string GetName(this MethodBase method)
        {
            string name = method?.Name;
            if (name != null && (name.StartsWith("get_") || name.StartsWith("set_")))
            {
                return name.Substring(4);
            }
            return name;
        }
    }
}
