/*
 * Holds one requested item's code, name and charge. No property has a field of its own: each reads
 * and writes through the DictionaryModel base under a key equal to its JSON property name.
 */
using System.Runtime.CompilerServices;

using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.Lis.Third
{
    public class ApplyDetail : DictionaryModel
    {
        /// <summary>
        /// 项目编码
        /// </summary>
        [JsonProperty("code")]
        public string Code
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString("code");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, "code");
            }
        }

        /// <summary>
        /// 项目名称
        /// </summary>
        [JsonProperty("name")]
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString("name");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, "name");
            }
        }

        /// <summary>
        /// 收费金额
        /// </summary>
        [JsonProperty("fare")]
        public double Fare
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Fare is read through GetDouble under the same "fare" key the setter writes, so
                // the getter and setter keys must be renamed together.
                return base.GetDouble("fare");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(value, "fare");
            }
        }
    }
}
