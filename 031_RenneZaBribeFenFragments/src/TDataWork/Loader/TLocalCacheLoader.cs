/*
 * Reads one of several local cache sources chosen by a string key and reshapes its rows into
 * lightweight dynamic records, along with a matching default list of field descriptions. Load and
 * NewDefaultDataFields each branch on LocalCacheType using the same four keys, so a new key must
 * be added to both methods to keep the records and their field descriptions in step. The key is
 * serialized as cache_type but stored through GetString and SetValue under the name type. For an
 * unknown key, Load returns null and NewDefaultDataFields returns an empty list.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using BribeFen.TDataWork.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

namespace RenneZa.BribeFen.Fragments.TDataWork.Loader
{
    /// <summary>
    /// A loader whose only configuration is LocalCacheType, which decides both what Load returns
    /// and which fields are offered by default.
    /// </summary>
    public class TLocalCacheLoader:global::BribeFen.TDataWork.ITDataLoader
    {
        /// <summary>
        /// The JSON name cache_type differs from the internal entry name type, so configuration
        /// written elsewhere must use cache_type while code reading the stored value directly must
        /// use type.
        /// </summary>
        [JsonProperty("cache_type")]
        public string LocalCacheType
        {
            get { return GetString("type"); }
            set { SetValue(value, "type"); }
        }
        /// <summary>
        /// Each comparison calls Equals on the literal rather than on the property, so a null
        /// LocalCacheType matches no branch and falls through to return null without throwing.
        /// Matching is ordinal and case-sensitive, so Cache_User matches nothing.
        /// </summary>
        public override object Load(global::BribeFen.TDataWork.TDataWorkContext context)
        {
            if ("cache_user".Equals(LocalCacheType))
            {
                // If the query returns null, the null-conditional ForEach is skipped and the
                // method returns an empty list rather than null.
                List<dynamic> users = DB.SQLite.LocalDbCacheHelper.QueryTableDatas(HisLocalCacheUtil.Hospital_User);
                var list = new List<object>();
                users?.ForEach(user =>
                {
                    // Each row becomes a new ExpandoObject holding only the listed members, so
                    // consumers see just these names whatever other columns the table has.
                    dynamic item = new ExpandoObject();
                    // The null-conditional ToString keeps a missing column value as null; a
                    // numeric id of 12 becomes the string "12".
                    item.id = user.id?.ToString();
                    item.code = user.code?.ToString();
                    list.Add(item);
                });
                return list;
            }
            if ("cache_doctor".Equals(LocalCacheType))
            {
                List<dynamic> doctors = DB.SQLite.LocalDbCacheHelper.QueryTableDatas(HisLocalCacheUtil.Doctor_Info);
                var list = new List<object>();
                doctors?.ForEach(doctor =>
                {
                    dynamic item = new ExpandoObject();
                    item.id = doctor.id?.ToString();
                    item.code = doctor.code?.ToString();
                    // The doctor's member_name is copied into both text and name, so consumers
                    // reading either member get the same display value.
                    item.text = doctor.member_name?.ToString();
                    item.name = doctor.member_name?.ToString();
                    list.Add(item);
                });
                return list;
            }
            if ("cache_dept".Equals(LocalCacheType))
            {
                List<dynamic> depts = DB.SQLite.LocalDbCacheHelper.QueryTableDatas(HisLocalCacheUtil.Department);
                var list = new List<object>();
                depts?.ForEach(dept =>
                {
                    dynamic item = new ExpandoObject();
                    item.id = dept.id?.ToString();
                    item.code = dept.code?.ToString();
                    item.text = dept.item_name?.ToString();
                    // The department's parent_code is exposed as parent, holding the parent's code
                    // as a string, not its id.
                    item.parent = dept.parent_code?.ToString();
                    list.Add(item);
                });
                return list;
            }
            if ("cache_syscfg".Equals(LocalCacheType))
            {
                // Unlike the other branches, this returns the SysParam object as it is rather than
                // a list of reshaped records, so callers must not assume Load always yields a
                // list.
                return RenneZa.His.Common.His.his.SysParam;
            }
            return null;
        }
        /// <summary>
        /// Builds the default field descriptions for the current key by parsing a JSON literal on
        /// every call, so each caller receives its own fresh list that it can change without
        /// affecting later calls.
        /// </summary>
        public List<TDataField> NewDefaultDataFields()
        {
            if ("cache_user".Equals(LocalCacheType))
            {
                // Three fields are described: id as int, with code and text as strings. Note that
                // the records Load builds for this key hold id and code as strings.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<TDataField>>(@"[
                                    {
                                      ""name"": ""id"",
                                      ""text"": ""id"",
                                      ""type"": ""int"",
                                      ""field"": ""id"",
                                      ""dataType"": ""int""
                                    },
                                    {
                                      ""name"": ""code"",
                                      ""text"": ""code"",
                                      ""type"": ""string"",
                                      ""field"": ""code"",
                                      ""dataType"": ""string""
                                    },
                                    {
                                      ""name"": ""text"",
                                      ""text"": ""text"",
                                      ""type"": ""string"",
                                      ""field"": ""text"",
                                      ""dataType"": ""string""
                                    }
                                  ]");
            }
            if ("cache_doctor".Equals(LocalCacheType))
            {
                // The doctor description is the same three fields, id, code and text, and omits
                // the name member that Load also fills.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<TDataField>>(@"[
                                    {
                                      ""name"": ""id"",
                                      ""text"": ""id"",
                                      ""type"": ""int"",
                                      ""field"": ""id"",
                                      ""dataType"": ""int""
                                    },
                                    {
                                      ""name"": ""code"",
                                      ""text"": ""code"",
                                      ""type"": ""string"",
                                      ""field"": ""code"",
                                      ""dataType"": ""string""
                                    },
                                    {
                                      ""name"": ""text"",
                                      ""text"": ""text"",
                                      ""type"": ""string"",
                                      ""field"": ""text"",
                                      ""dataType"": ""string""
                                    }
                                  ]");
            }
            if ("cache_dept".Equals(LocalCacheType))
            {
                // The department description again lists id, code and text, and omits the parent
                // member that Load fills from parent_code.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<TDataField>>(@"[
                                    {
                                      ""name"": ""id"",
                                      ""text"": ""id"",
                                      ""type"": ""int"",
                                      ""field"": ""id"",
                                      ""dataType"": ""int""
                                    },
                                    {
                                      ""name"": ""code"",
                                      ""text"": ""code"",
                                      ""type"": ""string"",
                                      ""field"": ""code"",
                                      ""dataType"": ""string""
                                    },
                                    {
                                      ""name"": ""text"",
                                      ""text"": ""text"",
                                      ""type"": ""string"",
                                      ""field"": ""text"",
                                      ""dataType"": ""string""
                                    }
                                  ]");
            }
            // Four system parameter fields are described, all typed as string, including
            // proxy_port and sync_stable_time.
            if ("cache_syscfg".Equals(LocalCacheType))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<TDataField>>(@"[
                                    {
                                      ""name"": ""workplace"",
                                      ""text"": ""workplace"",
                                      ""type"": ""string"",
                                      ""field"": ""workplace"",
                                      ""dataType"": ""string""
                                    },
                                    {
                                      ""name"": ""proxy_address"",
                                      ""text"": ""proxy_address"",
                                      ""type"": ""string"",
                                      ""field"": ""proxy_address"",
                                      ""dataType"": ""string""
                                    },
                                    {
                                      ""name"": ""proxy_port"",
                                      ""text"": ""proxy_port"",
                                      ""type"": ""string"",
                                      ""field"": ""proxy_port"",
                                      ""dataType"": ""string""
                                    },
                                    {
                                      ""name"": ""sync_stable_time"",
                                      ""text"": ""sync_stable_time"",
                                      ""type"": ""string"",
                                      ""field"": ""sync_stable_time"",
                                      ""dataType"": ""string""
                                    }
                                  ]");
            }
            // An unknown or null key returns an empty list instead of null, so callers can iterate
            // the result without a null check, unlike the result of Load.
            return new List<TDataField>();
        }
    }
}
