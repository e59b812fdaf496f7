using System.Windows;

namespace RenneZa.His.YiBao.Util
{
    /// <summary>
    /// Reads a text from the application's resources by key.
    /// </summary>
    public static class ResourceUtil
    {
        /// <summary>
        /// The string resource under key, or the key itself when no application is running or the
        /// resources hold no string under it.
        /// </summary>
        public static string GetString(string key)
        {
            return Application.Current?.TryFindResource(key) as string ?? key;
        }
    }
}
