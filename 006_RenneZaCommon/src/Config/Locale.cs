using System.Collections.Generic;

namespace RenneZa.Common.Config
{
    /// <summary>
    /// The UI texts looked up by dotted key; a key not held gives itself back.
    /// </summary>
    public class Locale
    {
        public static Locale Instance { get; } = new Locale();

        private readonly Dictionary<string, string> texts = new Dictionary<string, string>
        {
            ["Common.Select.Data"] = "请选择数据",
        };

        public string this[string key] => key != null && texts.TryGetValue(key, out string text) ? text : key ?? string.Empty;
    }
}
