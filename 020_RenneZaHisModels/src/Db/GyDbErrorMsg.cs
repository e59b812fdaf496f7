/*
 * Carries an error code and a display message in the shared DictionaryModel key/value storage,
 * exposing both to Json.NET.
 */
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    public class GyDbErrorMsg : RenneZa.Common.Model.DictionaryModel
    {
        [JsonProperty]
        public long ErrorCode
        {
            get
            {
                // A non-nullable long cannot report an absent code as null.
                return GetLong("ErrorCode");
            }

            set
            {
                SetValue(value, "ErrorCode");
            }
        }

        [JsonProperty]
        public string ShowMessage
        {
            get
            {
                return GetString("ShowMessage");
            }

            set
            {
                SetValue(value, "ShowMessage");
            }
        }
    }
}
