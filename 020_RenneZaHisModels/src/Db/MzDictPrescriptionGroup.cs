/*
 * Describes one prescription group as three strings (name, code, organisation code) kept in the
 * DictionaryModel base under camelCase keys and serialized by Json.NET.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class MzDictPrescriptionGroup : DictionaryModel
    {
        /// <summary>
        /// 组套名称
        /// </summary>
        [JsonProperty]
        public String Name
        {
            // The getter and setter must share the key for a value to round-trip.
            get { return GetString("name"); }
            set { SetValue(value,"name"); }

        }
        /// <summary>
        /// 组套编码
        /// </summary>
        [JsonProperty]
        public String Code
        {
            get { return GetString("code"); }
            set { SetValue(value,"code"); }

        }
        /// <summary>
        /// 机构编码
        /// </summary>
        [JsonProperty]
        public String OrgCode
        {
            get { return GetString("orgCode"); }
            set { SetValue(value,"orgCode"); }

        }

    }

}
