/*
 * Holds one dictionary record as a set of string properties that keep no fields of their own.
 * Every getter reads and every setter writes a value kept by the DictionaryModel base, under a key
 * name fetched from StringTable by a fixed numeric index. Each property uses one index for both
 * its read and its write. That shared index is what ties a property to its stored slot.
 * Newtonsoft.Json picks up each property through its JsonProperty attribute.
 */
using System.Runtime.CompilerServices;

namespace RenneZa.His.Models.Db
{
    public class ZyDictNurseCostRec : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// The getter and setter of each property must pass the same StringTable index; if the two
        /// ever differed, a value set here would be read back from another key and appear lost.
        /// </summary>
        [Newtonsoft.Json.JsonProperty()]
        public string SerialNo { get => GetString(StringTable.Get(19048)); set => SetValue(value, StringTable.Get(19048)); }

        [Newtonsoft.Json.JsonProperty]
        public string RegisterId { get => GetString(StringTable.Get(234)); set => SetValue(value, StringTable.Get(234)); }

        /// <summary>
        /// Index 4414 is also the key used by ZyDictSickroom.HospitalCode, so both models store
        /// this value under the same key name.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string HospitalCode { get => GetString(StringTable.Get(4414)); set => SetValue(value, StringTable.Get(4414)); }

        [Newtonsoft.Json.JsonProperty]
        public string ItemCode { get => GetString(StringTable.Get(6486)); set => SetValue(value, StringTable.Get(6486)); }

        [Newtonsoft.Json.JsonProperty]
        public string ItemName { get => GetString(StringTable.Get(6422)); set => SetValue(value, StringTable.Get(6422)); }

        [Newtonsoft.Json.JsonProperty]
        public string ItemType { get => GetString(StringTable.Get(5686)); set => SetValue(value, StringTable.Get(5686)); }


        [Newtonsoft.Json.JsonProperty]
        public string Spec { get => GetString(StringTable.Get(6532)); set => SetValue(value, StringTable.Get(6532)); }

        [Newtonsoft.Json.JsonProperty]
        public string Unit { get => GetString(StringTable.Get(6564)); set => SetValue(value, StringTable.Get(6564)); }

        /// <summary>
        /// Num, Price, ExePrice and Fare are all typed as string, so any arithmetic needs the
        /// caller to parse them first, and nothing here checks their format when they are set.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Num { get => GetString(StringTable.Get(26044)); set => SetValue(value, StringTable.Get(26044)); }

        [Newtonsoft.Json.JsonProperty]
        public string Price { get => GetString(StringTable.Get(4314)); set => SetValue(value, StringTable.Get(4314)); }

        [Newtonsoft.Json.JsonProperty]
        public string ExePrice { get => GetString(StringTable.Get(64134)); set => SetValue(value, StringTable.Get(64134)); }

        [Newtonsoft.Json.JsonProperty]
        public string Fare { get => GetString(StringTable.Get(64106)); set => SetValue(value, StringTable.Get(64106)); }

        [Newtonsoft.Json.JsonProperty]
        public string ReceiveDept { get => GetString(StringTable.Get(24146)); set => SetValue(value, StringTable.Get(24146)); }


        /// <summary>
        /// PharmacyId, DbId and DrugStockId are strings, unlike the long and long? ids in
        /// ZyDictSickroom, so comparing them with numeric ids needs a conversion.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string PharmacyId { get => GetString(StringTable.Get(210)); set => SetValue(value, StringTable.Get(210)); }

        [Newtonsoft.Json.JsonProperty]
        public string DbName { get => GetString(StringTable.Get(32230)); set => SetValue(value, StringTable.Get(32230)); }


        [Newtonsoft.Json.JsonProperty]
        public string DbId { get => GetString(StringTable.Get(21564)); set => SetValue(value, StringTable.Get(21564)); }

        [Newtonsoft.Json.JsonProperty]
        public string YbName { get => GetString(StringTable.Get(456)); set => SetValue(value, StringTable.Get(456)); }


        [Newtonsoft.Json.JsonProperty]
        public string YbCode { get => GetString(StringTable.Get(440)); set => SetValue(value, StringTable.Get(440)); }

        [Newtonsoft.Json.JsonProperty]
        public string DrugStockId { get => GetString(StringTable.Get(32258)); set => SetValue(value, StringTable.Get(32258)); }

        /// <summary>
        /// Flag, IsUse and IsBaby are strings rather than bools, so the accepted values are
        /// whatever readers and writers of the record agree on; no check is made here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Flag { get => GetString(StringTable.Get(12292)); set => SetValue(value, StringTable.Get(12292)); }

        [Newtonsoft.Json.JsonProperty]
        public string IsUse { get => GetString(StringTable.Get(12124)); set => SetValue(value, StringTable.Get(12124)); }

        [Newtonsoft.Json.JsonProperty]
        public string DbfCode { get => GetString(StringTable.Get(64154)); set => SetValue(value, StringTable.Get(64154)); }

        [Newtonsoft.Json.JsonProperty]
        public string UserDeptId { get => GetString(StringTable.Get(64172)); set => SetValue(value, StringTable.Get(64172)); }

        [Newtonsoft.Json.JsonProperty]
        public string UserId { get => GetString(StringTable.Get(13834)); set => SetValue(value, StringTable.Get(13834)); }

        [Newtonsoft.Json.JsonProperty]
        public string UnitName { get => GetString(StringTable.Get(5636)); set => SetValue(value, StringTable.Get(5636)); }

        /// <summary>
        /// The date is held as plain text, not as a DateTime, so parsing it and choosing its format
        /// are left to the code that reads it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string ExeDate { get => GetString(StringTable.Get(64196)); set => SetValue(value, StringTable.Get(64196)); }

        [Newtonsoft.Json.JsonProperty]
        public string IsBaby { get => GetString(StringTable.Get(64118)); set => SetValue(value, StringTable.Get(64118)); }

        /// <summary>
        /// NoInlining stops the JIT from inlining this constructor, which adds no setup of its own
        /// beyond what the base constructor does.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ZyDictNurseCostRec()
        {
        }
    }
}
