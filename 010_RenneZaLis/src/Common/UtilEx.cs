using RenneZa.Common.Config;

namespace RenneZa.Lis
{
    /// <summary>Page texts looked up by page (control) name and key.</summary>
    internal static class UtilEx
    {
        /// <summary>The UI text held under "control.key", or <paramref name="defaultValue"/> when none is held.</summary>
        internal static string GetControlStringValue(string control, string key, string defaultValue)
        {
            var name = control + "." + key;
            var text = Locale.Instance[name];
            return text == name ? defaultValue : text;
        }
    }
}
