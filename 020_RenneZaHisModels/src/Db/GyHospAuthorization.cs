/*
 * Exposes authorization settings for one hospital record as typed properties that read and write
 * named entries in a key-value store inherited from DictionaryModel. Each property fetches its
 * entry name from StringTable by a fixed number and passes it to the base class's typed getter or
 * to SetValue, so the object holds no fields of its own. Newtonsoft.Json serializes only the
 * members marked JsonProperty, and the bool and date members go through the JavaBoolConvert and
 * JavaDateTimeConvert converters. Creating an instance always calls ModuleGuard.Initialize first.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// All state lives in the inherited store, so two properties that used the same StringTable
    /// number would read and write the same entry.
    /// </summary>
    public class GyHospAuthorization : DictionaryModel
    {
        #region Model
        /// <summary>
        /// JsonProperty makes Newtonsoft include this member. Its getter and setter both use number
        /// 6456, so a value set here reads back from the same entry.
        /// </summary>
        [JsonProperty]
        public string Id
        {
            // NoInlining tells the JIT to keep this accessor as its own method rather than folding
            // it into callers; every accessor in the class carries it.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The entry name is looked up through StringTable on every read; nothing is cached
                // in this class.
                return GetString(StringTable.Get(6456));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // SetValue takes the value first and the entry name second; every setter here
                // keeps that order.
                SetValue(value, StringTable.Get(6456));
            }
        }

        [JsonProperty]
        public string HospName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(24762));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(24762));
            }
        }

        [JsonProperty]
        public string HospCode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(8434));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(8434));
            }
        }

        /// <summary>
        /// JavaBoolConvert replaces Newtonsoft's default bool handling for this member when it is
        /// read from or written to JSON, while in memory the flag is read back through GetBool.
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
        public bool IsauthEnable
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetBool(StringTable.Get(24782));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(24782));
            }
        }

        /// <summary>
        /// System.DateTime is a non-nullable struct, so this property cannot hold null itself;
        /// JavaDateTimeConvert handles its JSON form.
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public System.DateTime EndDate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetDateTime(StringTable.Get(24810));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(24810));
            }
        }

        /// <summary>
        /// Like IsauthEnable, this flag is read through GetBool and uses JavaBoolConvert for JSON,
        /// but under its own number 24828.
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
        public bool Islocklogin
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetBool(StringTable.Get(24828));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(24828));
            }
        }

        /// <summary>
        /// A plain string entry with no converter, so Newtonsoft writes it as an ordinary JSON
        /// string.
        /// </summary>
        [JsonProperty]
        public string LoginauthCode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(24854));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(24854));
            }
        }

        /// <summary>
        /// Stored under 24884, apart from ShowMessage's 20236, so the flag and the text can change
        /// independently.
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
        public bool IsShowMessage
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetBool(StringTable.Get(24884));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(24884));
            }
        }

        /// <summary>
        /// An int entry read through GetInt; no range is enforced here, so zero or negative values
        /// pass straight into the store.
        /// </summary>
        [JsonProperty]
        public int ShowInterval
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetInt(StringTable.Get(24914));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(24914));
            }
        }

        [JsonProperty]
        public string ShowMessage
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(20236));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(20236));
            }
        }

        /// <summary>
        /// UserId and UserName are separate entries with separate numbers; setting one does not
        /// update the other.
        /// </summary>
        [JsonProperty]
        public string UserId
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(13834));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(13834));
            }
        }

        [JsonProperty]
        public string UserName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(6708));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(6708));
            }
        }

        /// <summary>
        /// A second date member using the same converter as EndDate but its own entry number 18648.
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public System.DateTime UpdateDate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetDateTime(StringTable.Get(18648));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(18648));
            }
        }

        /// <summary>
        /// Another unchecked int entry read through GetInt, stored under 24942.
        /// </summary>
        [JsonProperty]
        public int BeforeDays
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetInt(StringTable.Get(24942));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(24942));
            }
        }

        /// <summary>
        /// The last mapped member; the same number 24966 is used on the read and write paths.
        /// </summary>
        [JsonProperty]
        public string DipAuthCode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(24966));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(24966));
            }
        }
        #endregion

        /// <summary>
        /// Newtonsoft builds instances through this public parameterless constructor during
        /// deserialization, so ModuleGuard.Initialize also runs for every object created from JSON.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GyHospAuthorization()
        {
            ModuleGuard.Initialize();
        }
    }
}
