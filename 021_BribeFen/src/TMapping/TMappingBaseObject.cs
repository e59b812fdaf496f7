/*
 * Gives mapping objects a dictionary that Json.NET fills with any JSON properties not matched to a
 * declared member, and exposes that dictionary through a string indexer.
 */
namespace BribeFen.TMapping
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// 映射系统对象的基类。
    /// </summary>
    public class TMappingBaseObject
    {
        /// <summary>
        /// 存放未知的额外属性。
        /// </summary>
        [JsonExtensionData]
        public Dictionary<string, object> SourceData { get; set; }

        /// <summary>
        /// 构造函数。
        /// </summary>
        public TMappingBaseObject()
        {
            this.SourceData = new Dictionary<string, object>();
        }

        /// <summary>
        /// 以数组形式访问映射对象属性，方便修改基类的已知属性。
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public object this[string key]
        {
            // The indexer reads and writes only SourceData; reading an absent key throws
            // KeyNotFoundException, while setting adds or replaces the entry.
            get => this.SourceData[key];
            set => this.SourceData[key] = value;
        }
    }
}
