/*
 * Wraps one mapped record as a fixed set of named slots: base ids, names, user and upload
 * metadata, and twenty generic F0–F19 text columns. The slots are read and written through the
 * base class's GetString, GetValue and SetValue, under keys equal to their JSON names. A
 * TMappingBaseTable's MappingList links each slot name (BaseCode) to a database column (Code), and
 * can also give an upload column name. FromDbData renames a database row's columns to slot names,
 * lets Newtonsoft.Json fill the properties and keeps the row in DbData. ToDbData goes the other
 * way, and ToUploadData builds an upload payload, preferring the kept row when one exists.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BribeFen.TMapping
{
    public class TMappingModel : Model.TModelBase
    {
        /// <summary>
        /// Holds the 36 JSON names used by the properties below, one for each JsonProperty
        /// attribute in this class.
        /// </summary>
        public static readonly HashSet<string> FIELDS = new HashSet<string>()
        {
            "BASE_ID",
            "BASE_ID1",
            "BASE_ID2",
            "BASE_NAME",
            "ID",
            "ID1",
            "ID2",
            "NAME",
            "USER_ID",
            "USER_NAME",
            "OP_DATE",
            "UPLOAD_USER_ID",
            "UPLOAD_USER_NAME",
            "UPLOAD_DATE",
            "UPLOAD_ID",
            "UPLOAD_STATUS",
            "F0",
            "F1",
            "F2",
            "F3",
            "F4",
            "F5",
            "F6",
            "F7",
            "F8",
            "F9",
            "F10",
            "F11",
            "F12",
            "F13",
            "F14",
            "F15",
            "F16",
            "F17",
            "F18",
            "F19"
        };

        /// <summary>
        /// Row the model was built from, keyed by database column code. Only the FromDbData methods
        /// set it, so it stays null for models created any other way, and ToUploadData chooses its
        /// branch on that.
        /// </summary>
        public IDictionary<string, object> DbData { get; private set; }

        /// <summary>
        /// Like every slot here, the value is stored under the same key as its JSON name, so the
        /// attribute, getter and setter strings must all agree for the JSON round trips below to
        /// reach the property.
        /// </summary>
        [JsonProperty("BASE_ID")]
        public string BaseId
        {
            get
            {
                return GetString("BASE_ID");
            }

            set
            {
                SetValue(value, "BASE_ID");
            }
        }

        [JsonProperty("BASE_ID1")]
        public string BaseId1
        {
            get
            {
                return GetString("BASE_ID1");
            }

            set
            {
                SetValue(value, "BASE_ID1");
            }
        }

        [JsonProperty("BASE_ID2")]
        public string BaseId2
        {
            get
            {
                return GetString("BASE_ID2");
            }

            set
            {
                SetValue(value, "BASE_ID2");
            }
        }

        [JsonProperty("BASE_NAME")]
        public string BaseName
        {
            get
            {
                return GetString("BASE_NAME");
            }

            set
            {
                SetValue(value, "BASE_NAME");
            }
        }

        [JsonProperty("ID")]
        public string Id
        {
            get
            {
                return GetString("ID");
            }

            set
            {
                SetValue(value, "ID");
            }
        }

        [JsonProperty("ID1")]
        public string Id1
        {
            get
            {
                return GetString("ID1");
            }

            set
            {
                SetValue(value, "ID1");
            }
        }

        [JsonProperty("ID2")]
        public string Id2
        {
            get
            {
                return GetString("ID2");
            }

            set
            {
                SetValue(value, "ID2");
            }
        }

        [JsonProperty("NAME")]
        public string Name
        {
            get
            {
                return GetString("NAME");
            }

            set
            {
                SetValue(value, "NAME");
            }
        }

        [JsonProperty("USER_ID")]
        public string UserId
        {
            get
            {
                return GetString("USER_ID");
            }

            set
            {
                SetValue(value, "USER_ID");
            }
        }

        [JsonProperty("USER_NAME")]
        public string UserName
        {
            get
            {
                return GetString("USER_NAME");
            }

            set
            {
                SetValue(value, "USER_NAME");
            }
        }

        /// <summary>
        /// The getter unboxes with an explicit cast, so it yields null when GetValue returns null
        /// and throws InvalidCastException if the stored object is anything other than a DateTime.
        /// </summary>
        [JsonProperty("OP_DATE")]
        public DateTime? OpDate
        {
            get
            {
                return (DateTime?)GetValue("OP_DATE");
            }

            set
            {
                SetValue(value, "OP_DATE");
            }
        }

        [JsonProperty("UPLOAD_USER_ID")]
        public string UploadUserId
        {
            get
            {
                return GetString("UPLOAD_USER_ID");
            }

            set
            {
                SetValue(value, "UPLOAD_USER_ID");
            }
        }

        [JsonProperty("UPLOAD_USER_NAME")]
        public string UploadUserName
        {
            get
            {
                return GetString("UPLOAD_USER_NAME");
            }

            set
            {
                SetValue(value, "UPLOAD_USER_NAME");
            }
        }

        /// <summary>
        /// Same cast rule as OpDate: only a stored DateTime or null can be read back.
        /// </summary>
        [JsonProperty("UPLOAD_DATE")]
        public DateTime? UploadDate
        {
            get
            {
                return (DateTime?)GetValue("UPLOAD_DATE");
            }

            set
            {
                SetValue(value, "UPLOAD_DATE");
            }
        }

        [JsonProperty("UPLOAD_ID")]
        public string UploadId
        {
            get
            {
                return GetString("UPLOAD_ID");
            }

            set
            {
                SetValue(value, "UPLOAD_ID");
            }
        }

        [JsonProperty("UPLOAD_STATUS")]
        public string UploadStatus
        {
            get
            {
                return GetString("UPLOAD_STATUS");
            }

            set
            {
                SetValue(value, "UPLOAD_STATUS");
            }
        }

        /// <summary>
        /// F0 to F19 are generic text slots; which database column each one carries is decided only
        /// by the BaseCode entries of the mapping table.
        /// </summary>
        [JsonProperty("F0")]
        public string F0
        {
            get
            {
                return GetString("F0");
            }

            set
            {
                SetValue(value, "F0");
            }
        }

        [JsonProperty("F1")]
        public string F1
        {
            get
            {
                return GetString("F1");
            }

            set
            {
                SetValue(value, "F1");
            }
        }

        [JsonProperty("F2")]
        public string F2
        {
            get
            {
                return GetString("F2");
            }

            set
            {
                SetValue(value, "F2");
            }
        }

        [JsonProperty("F3")]
        public string F3
        {
            get
            {
                return GetString("F3");
            }

            set
            {
                SetValue(value, "F3");
            }
        }

        [JsonProperty("F4")]
        public string F4
        {
            get
            {
                return GetString("F4");
            }

            set
            {
                SetValue(value, "F4");
            }
        }

        [JsonProperty("F5")]
        public string F5
        {
            get
            {
                return GetString("F5");
            }

            set
            {
                SetValue(value, "F5");
            }
        }

        [JsonProperty("F6")]
        public string F6
        {
            get
            {
                return GetString("F6");
            }

            set
            {
                SetValue(value, "F6");
            }
        }

        [JsonProperty("F7")]
        public string F7
        {
            get
            {
                return GetString("F7");
            }

            set
            {
                SetValue(value, "F7");
            }
        }

        [JsonProperty("F8")]
        public string F8
        {
            get
            {
                return GetString("F8");
            }

            set
            {
                SetValue(value, "F8");
            }
        }

        [JsonProperty("F9")]
        public string F9
        {
            get
            {
                return GetString("F9");
            }

            set
            {
                SetValue(value, "F9");
            }
        }

        [JsonProperty("F10")]
        public string F10
        {
            get
            {
                return GetString("F10");
            }

            set
            {
                SetValue(value, "F10");
            }
        }

        [JsonProperty("F11")]
        public string F11
        {
            get
            {
                return GetString("F11");
            }

            set
            {
                SetValue(value, "F11");
            }
        }

        [JsonProperty("F12")]
        public string F12
        {
            get
            {
                return GetString("F12");
            }

            set
            {
                SetValue(value, "F12");
            }
        }

        [JsonProperty("F13")]
        public string F13
        {
            get
            {
                return GetString("F13");
            }

            set
            {
                SetValue(value, "F13");
            }
        }

        [JsonProperty("F14")]
        public string F14
        {
            get
            {
                return GetString("F14");
            }

            set
            {
                SetValue(value, "F14");
            }
        }

        [JsonProperty("F15")]
        public string F15
        {
            get
            {
                return GetString("F15");
            }

            set
            {
                SetValue(value, "F15");
            }
        }

        [JsonProperty("F16")]
        public string F16
        {
            get
            {
                return GetString("F16");
            }

            set
            {
                SetValue(value, "F16");
            }
        }

        [JsonProperty("F17")]
        public string F17
        {
            get
            {
                return GetString("F17");
            }

            set
            {
                SetValue(value, "F17");
            }
        }

        [JsonProperty("F18")]
        public string F18
        {
            get
            {
                return GetString("F18");
            }

            set
            {
                SetValue(value, "F18");
            }
        }

        [JsonProperty("F19")]
        public string F19
        {
            get
            {
                return GetString("F19");
            }

            set
            {
                SetValue(value, "F19");
            }
        }

        /// <summary>
        /// Builds a row keyed by database column code from the current property values, covering
        /// only mapping entries that have a Code.
        /// </summary>
        public Dictionary<string, object> ToDbData(TMappingBaseTable baseTable)
        {
            // Entries without a Code are skipped; ToDictionary throws ArgumentException if two
            // kept entries share a BaseCode.
            var codeKeyMap = baseTable.MappingList.FindAll(m => !string.IsNullOrEmpty(m.Code)).ToDictionary(k => k.BaseCode, v => v);

            // Serializing the model and reading it back as a dictionary gives the property values
            // keyed by their JSON names; the public DbData property is serialized too, but only
            // keys named by a BaseCode are read below.
            var json = JsonConvert.SerializeObject(this);
            var mappingData = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);

            var data = new Dictionary<string, object>();

            foreach (var item in codeKeyMap)
            {
                // Example: an entry with BaseCode F3 and Code AMOUNT copies the F3 value to
                // data["AMOUNT"]. A BaseCode that is not a serialized name throws
                // KeyNotFoundException, and entries sharing a Code leave the value of the last
                // one.
                data[item.Value.Code] = mappingData[item.Key];
            }

            return data;
        }

        /// <summary>
        /// Builds the upload payload from the mapping entries flagged IsUploadField, renamed to
        /// their upload names, optionally followed by the row's remaining columns.
        /// </summary>
        public Dictionary<string, object> ToUploadData(TMappingBaseTable baseTable, bool containsExtraDbField = true)
        {
            var codeKeyMap = baseTable.MappingList.FindAll(m => !string.IsNullOrEmpty(m.Code)).ToDictionary(k => k.BaseCode, v => v);

            var data = new Dictionary<string, object>();

            // A model loaded with FromDbData takes values from its stored row, so property changes
            // made after loading do not reach this payload; other models read their own
            // properties.
            if (this.DbData != null)
            {
                // The JSON round trip produces a separate dictionary, so the Remove calls below
                // leave DbData itself untouched.
                var json = JsonConvert.SerializeObject(DbData);
                var mappingData = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);

                foreach (var item in codeKeyMap)
                {
                    if (item.Value.IsUploadField)
                    {
                        // The upload name falls back to the database column code when
                        // UploadFieldCode is empty. Example: Code AMT with UploadFieldCode AMOUNT
                        // and row {AMT: 5, NOTE: x} sets AMOUNT = 5.
                        var k = string.IsNullOrEmpty(item.Value.UploadFieldCode) ? item.Value.Code : item.Value.UploadFieldCode;
                        // The row must contain every mapped upload Code or the lookup throws
                        // KeyNotFoundException; a Code shared by two upload entries also throws on
                        // the second, because the first removed it.
                        data[k] = mappingData[item.Value.Code];
                        // Removing the consumed column leaves only the columns not sent as upload
                        // fields for the extra pass.
                        mappingData.Remove(item.Value.Code);
                    }
                }
                // Extra columns are added only when at least one upload field was copied, so a
                // table with no upload fields yields an empty payload. Continuing the example,
                // NOTE = x is added under its own name; an extra column whose name equals an
                // upload name overwrites that upload value.
                if (containsExtraDbField && data.Count > 0)
                {
                    foreach (var item in mappingData)
                    {
                        data[item.Key] = item.Value;
                    }
                }
            }
            else
            {
                // Without a stored row the current property values are used, looked up by
                // BaseCode, and no extra columns are added whatever containsExtraDbField says.
                var json = JsonConvert.SerializeObject(this);
                var mappingData = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);

                foreach (var item in codeKeyMap)
                {
                    if (item.Value.IsUploadField)
                    {
                        var k = string.IsNullOrEmpty(item.Value.UploadFieldCode) ? item.Value.Code : item.Value.UploadFieldCode;
                        data[k] = mappingData[item.Key];
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Renames each mapped column to its slot name, using null for columns the row lacks, then
        /// lets Newtonsoft.Json call the property setters by matching those names to the
        /// JsonProperty attributes. Slot names that match no property are ignored under
        /// Newtonsoft's default missing-member handling, and slots with no mapping keep their
        /// default.
        /// </summary>
        public static TMappingModel FromDbData(TMappingBaseTable baseTable, IDictionary<string, object> dbData)
        {
            var obj = new Dictionary<string, object>();

            baseTable.MappingList.ForEach(mf =>
            {
                if (string.IsNullOrEmpty(mf.Code))
                {
                    return;
                }

                // Assignment through the indexer means a BaseCode repeated in the list takes its
                // last entry's value instead of throwing. Example: Code ORDER_NO with BaseCode ID
                // copies dbData["ORDER_NO"] into Id.
                obj[mf.BaseCode] = dbData.ContainsKey(mf.Code) ? dbData[mf.Code] : null;
            });

            var model = JsonConvert.DeserializeObject<TMappingModel>(JsonConvert.SerializeObject(obj));
            // The renamed dictionary has no DbData key, so the row is attached here; the caller's
            // dictionary is kept by reference, so later changes to it are seen by ToUploadData.
            model.DbData = dbData;

            return model;
        }

        /// <summary>
        /// Same conversion as the non-generic overload, but deserializes into T, so a subclass's
        /// own JsonProperty-named properties are filled from the renamed row too.
        /// </summary>
        public static T FromDbData<T>(TMappingBaseTable baseTable, IDictionary<string, object> dbData) where T : TMappingModel
        {
            var obj = new Dictionary<string, object>();

            baseTable.MappingList.ForEach(mf =>
            {
                if (string.IsNullOrEmpty(mf.Code))
                {
                    return;
                }

                obj[mf.BaseCode] = dbData.ContainsKey(mf.Code) ? dbData[mf.Code] : null;
            });

            var model = JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(obj));
            // As in the non-generic overload, the row is attached after deserialization because
            // the JSON step never fills DbData.
            model.DbData = dbData;

            return model;
        }
    }
}
