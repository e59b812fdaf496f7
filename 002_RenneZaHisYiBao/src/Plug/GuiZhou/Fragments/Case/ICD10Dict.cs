using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    /// <summary>
    /// The ICD-10 dictionary of the HIS API server, looked up by code; each code is asked once.
    /// </summary>
    internal class ICD10Dict
    {
        public static readonly ICD10Dict Instance = new ICD10Dict();

        private readonly ConcurrentDictionary<string, Entry> entries = new ConcurrentDictionary<string, Entry>();

        /// <summary>
        /// The entry of the code, or null when the code is empty or the dictionary has none.
        /// </summary>
        public async Task<Entry> Get(string code)
        {
            if (string.IsNullOrEmpty(code)) return null;
            if (entries.TryGetValue(code, out var entry)) return entry;
            var response = await ServiceRequestV2.Get("/his/base/icd10").Arg("code", code).RequestAsync();
            var row = response.One() as IDictionary<string, object>;
            return row == null ? null : entries[code] = new Entry(row);
        }

        public class Entry
        {
            private readonly IDictionary<string, object> values;

            public Entry(IDictionary<string, object> values)
            {
                this.values = values;
            }

            public string GetString(string key)
            {
                return values.TryGetValue(key, out var value) ? value?.ToString() : null;
            }
        }
    }
}
