/*
 * Holds one area address record on top of DictionaryModel. Every property is a thin wrapper: its
 * getter calls GetString or GetLong and its setter calls SetValue on the base class, so the class
 * declares no fields and all state lives in the base model. Every property carries Newtonsoft's
 * JsonProperty attribute, which opts it into JSON serialization even when a serializer includes
 * only marked members. Id is the only numeric value; codes, names and coordinates are all strings.
 */
using System.Text;

namespace RenneZa.His.Models.Db
{
    /// <summary> 通用省市区镇的地址信息 </summary>
    public class BaseAreaAddr : Common.Model.DictionaryModel
    {
        /// <summary>
        /// Id is read through GetLong, so it comes back as a 64-bit number, while every other
        /// member here is text.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long Id { get { return this.GetLong(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string ZId { get { return this.GetString(); } set { this.SetValue(value); } }
        /// <summary>
        /// ParentZId has the same string type as ZId, so matching one record's ParentZId to another
        /// record's ZId is a text comparison, not a numeric one.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string ParentZId { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string FullName { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string Province { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string City { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string District { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string ShortName { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string AreaCode { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string CityCode { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string PostCode { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string SpellCode { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string ShortSpell { get { return this.GetString(); } set { this.SetValue(value); } }
        /// <summary>
        /// Lng and Lat are kept as strings. Code that needs numeric coordinates must parse them and
        /// decide how to handle empty or malformed values.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Lng { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string Lat { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string LevelCode { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string LevelName { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string FullPath { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string Extra1 { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string Extra2 { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string Extra3 { get { return this.GetString(); } set { this.SetValue(value); } }
    }
}
