/*
 * Holds an Id, a Passwd and a Rank as dictionary-backed, JSON-serialized properties; Id is read
 * with GetInt as a 32-bit int rather than a long.
 */
using System.Text;

namespace RenneZa.His.Models.Db
{
    public class BaseCommonPass : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary> 主键ID </summary>
        [Newtonsoft.Json.JsonProperty]
        public int Id { get { return this.GetInt(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string Passwd { get { return this.GetString(); } set { this.SetValue(value); } }
        [Newtonsoft.Json.JsonProperty]
        public string Rank { get { return this.GetString(); } set { this.SetValue(value); } }
    }
}
