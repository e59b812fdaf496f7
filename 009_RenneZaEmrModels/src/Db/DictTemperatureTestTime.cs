/*
 * Holds one measurement-time entry for the temperature chart dictionary: a long Id, the time as a
 * string, an int Idx, a remark and a hospital code. Every accessor passes its reflected method
 * name to the DictionaryModel base as the key for GetLong, GetString, GetInt or SetValue.
 * NoInlining on each accessor keeps that name the accessor's own.
 */
using Newtonsoft.Json;
using System.Reflection;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 体温单测量时刻字典
    /// </summary>
    public class DictTemperatureTestTime : RenneZa.Common.Model.DictionaryModel
    {
        [JsonProperty]
        public long Id
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetLong( MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Time is kept as text, so this class neither checks its format nor compares times.
        /// </summary>
        [JsonProperty]
        public string Time
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Idx is a plain int read through GetInt, with no range or uniqueness check here.
        /// </summary>
        [JsonProperty]
        public int Idx
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetInt(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }

        [JsonProperty]
        public string Remark
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// HospCode is stored like Remark, as an unvalidated string; DictRuleConf carries a field
        /// of the same name and type.
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
