/*
 * Represents one pairing of a role id with a right id, plus a creation date and a description, as
 * a DictionaryModel whose properties each read and write one camelCase key.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class BaseRoleRight : DictionaryModel
    {
        [JsonProperty]
        public long RoleId
        {
            get { return GetLong("roleId"); }
            set { SetValue(value, "roleId"); }
        }
        [JsonProperty]
        public string RightId
        {
            get { return GetString("rightId"); }
            set { SetValue(value, "rightId"); }
        }
        /// <summary>
        /// CreateDate comes back as a plain DateTime via GetDateTime and is written to JSON by
        /// JavaDateTimeConvert instead of Json.NET's default date handling.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime CreateDate
        {
            get { return GetDateTime("createDate"); }
            set { SetValue(value, "createDate"); }
        }
        [JsonProperty]
        public string DescRipt
        {
            get { return GetString("descRipt"); }
            set { SetValue(value, "descRipt"); }
        }
    }
}
