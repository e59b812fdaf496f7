/*
 * Holds one room dictionary entry whose properties keep their values in the DictionaryModel base
 * under keys fetched from StringTable by index.
 */
using System.Runtime.CompilerServices;

namespace RenneZa.His.Models.Db
{
    public class ZyDictSickroom : RenneZa.Common.Model.DictionaryModel
    {

        [Newtonsoft.Json.JsonProperty()]
        public long Id { get => GetLong(StringTable.Get(6456)); set => SetValue(value, StringTable.Get(6456)); }

        [Newtonsoft.Json.JsonProperty]
        public string SickRoomName { get => GetString(StringTable.Get(64214)); set => SetValue(value, StringTable.Get(64214)); }

        /// <summary>
        /// Unlike Id, this unboxes the raw value to long?, giving null for a null value but
        /// throwing InvalidCastException if, say, a boxed int was stored.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long? DeptId { get => (long?)GetValue(StringTable.Get(8904)); set => SetValue(value, StringTable.Get(8904)); }


        [Newtonsoft.Json.JsonProperty]
        public string HospitalCode { get => GetString(StringTable.Get(4414)); set => SetValue(value, StringTable.Get(4414)); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ZyDictSickroom()
        {
        }
    }
}
