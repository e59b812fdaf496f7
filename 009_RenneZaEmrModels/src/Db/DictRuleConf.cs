/*
 * Holds one rule-configuration row, keyed by a long Id and a hospital code, with its whole
 * configuration kept as a single string in Conf. As in the other dictionary models, each accessor
 * hands its own reflected method name to the DictionaryModel base as the storage key. The time,
 * user and enable values are nullable. Their getters fetch the raw object with GetValue and cast
 * it, so an absent value comes back as null rather than a default.
 */
using Newtonsoft.Json;
using System;
using System.Reflection;


namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 终审、卡片规则设置
    /// </summary>
    public class DictRuleConf : RenneZa.Common.Model.DictionaryModel
    {
        [JsonProperty]
        public long Id
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetLong(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }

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

        [JsonProperty]
        public string RuleType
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
        /// Conf is stored and serialized as one string; nothing in this class parses or validates
        /// its contents.
        /// </summary>
        [JsonProperty]
        public string Conf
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

        [JsonProperty]
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public DateTime? CreateTime
        {
            // As elsewhere, NoInlining keeps GetCurrentMethod naming this accessor,
            // get_CreateTime, rather than whatever method called it.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The cast unboxes the stored object. A null gives a DateTime? with no value, and
                // a boxed DateTime gives that value. A boxed value of any other type, such as a
                // string, throws InvalidCastException, so whatever is stored under this key must
                // stay a DateTime or null.
                return (DateTime?)GetValue(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }

        [JsonProperty]
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public DateTime? UpdateTime
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (DateTime?)GetValue(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }

        [JsonProperty]
        public long? UserId
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Unboxing is exact: a stored boxed int such as 42 is not widened to long and
                // throws InvalidCastException. Only a boxed long or null succeeds.
                return (long?)GetValue(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }

        [JsonProperty]
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaBoolConvert))]
        public bool? IsEnable
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Callers must allow for null here. Testing IsEnable == true treats null as false,
                // while IsEnable.Value throws when there is no value.
                return (bool?)GetValue(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Assigning null boxes to a null object when passed to SetValue, which is one way
                // the getter's null case arises.
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
