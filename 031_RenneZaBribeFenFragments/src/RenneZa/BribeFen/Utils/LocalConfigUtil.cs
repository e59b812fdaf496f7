/*
 * Holds settings as one JSON object loaded from a file, reads typed values with a fallback
 * default, and rewrites the whole file on every change. A missing file starts an empty object, and
 * the file is first created on disk by SetValue.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Runtime.CompilerServices;

namespace RenneZa.BribeFen.Utils
{
    /// <summary>
    /// 配置文件
    /// </summary>
    public class LocalConfigUtil
    {

        private JObject Config { get; set; }

        /// <summary>
        /// 配置文件
        /// </summary>
        public string ConfigFile { get; set; }

        /// <summary>
        /// 加载配置文件
        /// </summary>
        /// <param name="configFile">配置文件</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LocalConfigUtil(string configFile)
        {
            ConfigFile = configFile;
            if (!File.Exists(configFile))
            {
                Config = new JObject();
                return;
            }

            var configText = File.ReadAllText(configFile);
            Config = JsonConvert.DeserializeObject<JObject>(configText);
        }

        /// <summary>
        /// 获取字段值，字段名称不存在时返回 默认值
        /// </summary>
        /// <typeparam name="T">值类型</typeparam>
        /// <param name="key">字段名</param>
        /// <param name="defaultValue">默认值</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public T Value<T>(string key, T defaultValue = default(T))
        {
            // Keys must match exactly. An absent key returns defaultValue, which is default(T)
            // unless the caller passes one.
            if (Config.ContainsKey(key))
            {
                var jToken = Config.GetValue(key);
                // Scalars convert directly through Value<T>. Objects and arrays are turned back
                // into JSON text and deserialized into T, so lists or classes can be read.
                if (jToken.Type != JTokenType.Object && jToken.Type != JTokenType.Array)
                {
                    return jToken.Value<T>();
                }
                else
                {
                    return JsonConvert.DeserializeObject<T>(jToken.ToString());
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// 设置字段的 json 值
        /// </summary>
        /// <param name="key">字段名</param>
        /// <param name="value">值</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValue(string key, object value)
        {
            Config[key] = JToken.FromObject(value);
            // Each call serializes the entire object with indentation and overwrites the file, so
            // ten SetValue calls mean ten full writes.
            File.WriteAllText(ConfigFile, Config.ToString(Formatting.Indented));
        }
    }
}
