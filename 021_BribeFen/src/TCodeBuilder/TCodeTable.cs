/*
 * Marks one data table as chosen or not, serialized as "selected" and stored by the base class
 * under the key "IsSelected".
 */
using Newtonsoft.Json;

using BribeFen.Model;

namespace BribeFen.TCodeBuilder
{
    /// <summary>
    /// TCode.Table定义类
    /// </summary>
    public class TCodeTable : TBindableModelBase
    {
        /// <summary>
        /// true=选中的
        /// </summary>
        [JsonProperty("selected")]
        public bool IsSelected
        {
            get => GetBool("IsSelected");
            set => SetValue(value, "IsSelected");
        }
    }
}
