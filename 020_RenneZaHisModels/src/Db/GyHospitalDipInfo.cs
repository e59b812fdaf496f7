/*
 * Describes a hospital's connection and contact details as string properties backed by the
 * key-value store inherited from DictionaryModel. The first group of properties passes an explicit
 * entry name, fetched from StringTable by a fixed number, to GetString and SetValue. A second
 * group of F_-prefixed properties calls the same methods without any name argument, leaving the
 * key to the base class. Every member is marked JsonProperty, so Newtonsoft reads and writes all
 * of them, and the constructor calls ModuleGuard.Initialize before any property is touched.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Holds no fields of its own; every property value is an entry in the inherited store.
    /// </summary>
    public class GyHospitalDipInfo : DictionaryModel
    {
        #region Model
        /// <summary>
        /// Getter and setter share number 4414, so a value set here is the one read back.
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(4414));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(4414));
            }
        }

        [JsonProperty]
        public string HospitalType
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(22716));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(22716));
            }
        }

        /// <summary>
        /// The name ClinetIp is used as it stands; it maps to number 24992 on both the read and
        /// write paths.
        /// </summary>
        [JsonProperty]
        public string ClinetIp
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(24992));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(24992));
            }
        }

        /// <summary>
        /// Code and Name use different numbers, 12414 and 2258, so they are separate entries in the
        /// store.
        /// </summary>
        [JsonProperty]
        public string Code
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(12414));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(12414));
            }
        }

        [JsonProperty]
        public string Name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(2258));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(2258));
            }
        }

        /// <summary>
        /// A plain string entry with no converter, written by Newtonsoft as an ordinary JSON
        /// string.
        /// </summary>
        [JsonProperty]
        public string Linker
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(25012));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(25012));
            }
        }

        [JsonProperty]
        public string Address
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(14816));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(14816));
            }
        }

        [JsonProperty]
        public string Phone
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(25028));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(25028));
            }
        }

        /// <summary>
        /// RegCode and the following ReqAddr have similar names but different numbers, 25042 and
        /// 25060, and never share an entry.
        /// </summary>
        [JsonProperty]
        public string RegCode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(25042));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(25042));
            }
        }

        [JsonProperty]
        public string ReqAddr
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(25060));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(25060));
            }
        }

        /// <summary>
        /// The last explicitly keyed member; it ends the region whose properties all pass their
        /// StringTable name to GetString and SetValue.
        /// </summary>
        [JsonProperty]
        public string AppId
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(StringTable.Get(25078));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, StringTable.Get(25078));
            }
        }
        #endregion

        /// <summary>
        /// Newtonsoft uses this public parameterless constructor when deserializing, so
        /// ModuleGuard.Initialize runs for objects built from JSON as well as those built in code.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GyHospitalDipInfo()
        {
            ModuleGuard.Initialize();
        }

        /// <summary>
        /// These expression-bodied properties call GetString and SetValue with no entry name, so
        /// which key they use is decided by the base class's overload or default argument rather
        /// than by StringTable.
        /// </summary>
        [JsonProperty]
        public string F_BMYY { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string F_HideID { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string F_YLXH { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// F_jgdm is a separate property from HospitalCode; nothing in this class copies a value
        /// between them.
        /// </summary>
        [JsonProperty]
        public string F_jgdm { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Likewise F_jgmc is kept apart from Name, so setting one leaves the other unchanged.
        /// </summary>
        [JsonProperty]
        public string F_jgmc { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string F_jjlx { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string F_memo { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// The last member; like the other F_ properties it is serialized through JsonProperty and
        /// carries no NoInlining attribute.
        /// </summary>
        [JsonProperty]
        public string F_title { get => GetString(); set => SetValue(value); }
    }
}
