/*
 * Describes one file entry of a TCode project, serialized by Newtonsoft as "file" and "selected";
 * each property reads and writes the base-class value store under a key equal to its own name.
 */
using Newtonsoft.Json;

using BribeFen.Model;

namespace BribeFen.TCodeBuilder
{
    /// <summary>
    /// TCode.File定义类
    /// </summary>
    public class TCodeFile : TModelBase
    {
        /// <summary>
        /// 文件名
        /// </summary>
        [JsonProperty("file")]
        public string File
        {
            get => GetString("File");
            set => SetValue(value, "File");
        }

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
