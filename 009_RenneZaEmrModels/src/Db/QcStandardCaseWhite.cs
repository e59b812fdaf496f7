/*
 * Records one standard id for a hospital, together with the user who last updated it and the
 * update time. Like the other models, each value is stored as a dictionary entry keyed through
 * ProtectedStrings.Get.
 */
using System;
using StringProtection;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.Emr.Models.Db
{
    public class QcStandardCaseWhite : DictionaryModel
    {
        [JsonProperty]
        public Int64 StandardId
        {
            // StandardId and UserId are non-nullable and read through GetLong, unlike the nullable
            // numbers elsewhere that unbox with a cast.
            get { return GetLong(ProtectedStrings.Get(670)); }
            set { SetValue(value, ProtectedStrings.Get(670)); }
        }

        [JsonProperty]
        public string HospCode
        {
            get { return GetString(ProtectedStrings.Get(694)); }
            set { SetValue(value, ProtectedStrings.Get(694)); }
        }

        /// <summary>
        /// UpdateTime passes through JavaDateTimeConvert for JSON, as the handover dates do.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime UpdateTime
        {
            get { return GetDateTime(ProtectedStrings.Get(2076)); }
            set { SetValue(value, ProtectedStrings.Get(2076)); }
        }

        [JsonProperty]
        public Int64 UserId
        {
            get { return GetLong(ProtectedStrings.Get(7538)); }
            set { SetValue(value, ProtectedStrings.Get(7538)); }
        }

        [JsonProperty]
        public string UserName
        {
            get { return GetString(ProtectedStrings.Get(8736)); }
            set { SetValue(value, ProtectedStrings.Get(8736)); }
        }
    }
}
