/*
 * Holds one remote server entry as named values inside a DictionaryModel. Each property reads and
 * writes the base store under a key equal to its own name via nameof, so renaming a property also
 * changes its storage key and its default JSON name.
 */
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db{
    public class BaseRemoteServer:DictionaryModel
    {
        [JsonProperty]
        public string Id {
            get { return GetString(nameof(Id)); }
            set { SetValue(value, nameof(Id)); }
        }
        
        [JsonProperty]
        public string Server {
            get { return GetString(nameof(Server)); }
            set { SetValue(value, nameof(Server)); }
        }
        
        [JsonProperty]
        public int Port {
            // Port and Status use GetInt and a non-nullable int, so neither can be null, unlike
            // the int? properties in the other models here.
            get { return GetInt(nameof(Port)); }
            set { SetValue(value, nameof(Port)); }
        }
        
        [JsonProperty]
        public int Status {
            get { return GetInt(nameof(Status)); }
            set { SetValue(value, nameof(Status)); }
        }
        
        [JsonProperty]
        public string Config {
            get { return GetString(nameof(Config)); }
            set { SetValue(value, nameof(Config)); }
        }
        
        [JsonProperty]
        public string Name {
            get { return GetString(nameof(Name)); }
            set { SetValue(value, nameof(Name)); }
        }
    }
}
