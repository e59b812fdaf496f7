/*
 * Moves configuration objects through the Windows clipboard as JSON text. CopyData writes an
 * object wrapped under a single property named by a key, and the GetCopyData overloads read that
 * property back and convert it to a requested type. For the three interface keys, GetObjectData
 * picks the concrete class from the payload's own type property through TConverterTypeList.
 * GetDynamicObject reads whatever is on the clipboard, works out the Key from the first property
 * name or from a top-level ConvertType, and dispatches on it. Read and write failures are
 * swallowed and give null or default instead of an exception.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BribeFen.Model;
using BribeFen.TDataWork;
using BribeFen.TDataWork.Model;
using BribeFen.TMapping;
using BribeFen.TSqlBuilder;

namespace RenneZa.BribeFen.Utils
{
    public static class TDataClipboardUtil
    {
        /// <summary>
        /// Each member's name is the JSON property written and looked up, because key + "" turns
        /// the enum into its name, so renaming a member changes the clipboard format.
        /// </summary>
        public enum Key
        {
            None,

            /// <summary>
            /// 复制数据列表
            /// </summary>
            DataFields,

            /// <summary>
            /// 转储实例
            /// </summary>
            TDataWorker,

            /// <summary>
            /// 表字段映射方案
            /// </summary>
            TDbDataFieldBindings,

            /// <summary>
            /// 转储加载
            /// </summary>
            ITDataLoader,

            /// <summary>
            /// SQL构建器
            /// </summary>
            TSqlBuilderProject,

            /// <summary>
            /// 转储业务
            /// </summary>
            ITDataWorker,

            /// <summary>
            /// 查询条件
            /// </summary>
            TQueryConditions,

            /// <summary>
            /// 转储方案
            /// </summary>
            TDataWorkProject,

            /// <summary>
            /// 转储接口
            /// </summary>
            TDataWorkInterface,

            /// <summary>
            /// 数据映射
            /// </summary>
            TMappingBaseTable,

            /// <summary>
            /// 转储命令
            /// </summary>
            TDataCommands,

            /// <summary>
            /// 转储数据
            /// </summary>
            ITDataPusher,
        }

        public static T GetCopyData<T>(Key key)
        {
            // For these three keys the concrete type comes from the payload's "type", so they
            // go through GetObjectData. GetObjectData asks for a JObject, which fails these
            // checks, so the calls do not loop.
            if (key == Key.ITDataLoader && typeof(T) == typeof(ITDataLoader))
            {
                return (T)GetObjectData(key);
            }
            if (key == Key.ITDataWorker && typeof(T) == typeof(ITDataWorker))
            {
                return (T)GetObjectData(key);
            }
            if (key == Key.ITDataPusher && typeof(T) == typeof(ITDataPusher))
            {
                return (T)GetObjectData(key);
            }

            // For example, Key.DataFields becomes the string "DataFields" and is looked up as that
            // property name.
            return GetCopyData<T>(key + "");
        }

        public static void CopyData(Key key, object data)
        {
            CopyData(key + "", data);
        }

        public static void CopyData(string key, object data)
        {
            try
            {
                // For example, CopyData(Key.DataFields, list) puts {"DataFields":[...]} on the
                // clipboard; clipboard errors are written to the console and dropped.
                Clipboard.SetText(JsonConvert.SerializeObject(new Dictionary<string, object> { { key, data } }));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public static T GetCopyData<T>(string key)
        {
            try
            {
                // Text that is not a JSON object throws and is caught below, so the caller gets
                // default(T).
                var copyData = JsonConvert.DeserializeObject<JObject>(Clipboard.GetText());

                if (copyData == null) return default(T);

                JToken value;
                // A null or empty key means "take the value of the first property found", whatever
                // its name.
                if (string.IsNullOrEmpty(key))
                {
                    var values = copyData.ToObject<Dictionary<string, object>>();
                    if (values == null) return default(T);

                    value = values.Select(kv => copyData.GetValue(kv.Key)).FirstOrDefault();
                }
                else
                {
                    // The object is present but the key is absent, so the caller gets default(T).
                    if (copyData.ContainsKey(key) == false) return default(T);

                    value = copyData.GetValue(key);
                }

                // If the value does not fit T, ToObject throws, the exception is caught, and
                // default(T) is returned.
                return value != null ? value.ToObject<T>() : default(T);
            }
            catch (Exception)
            {
            }

            return default(T);
        }

        /// <summary>
        /// Returns the value stored under the key, converted to the type named by its own
        /// "type" property (TJsonSettings.TypeName).
        /// </summary>
        public static object GetObjectData(Key key)
        {
            // If the stored value is not a JSON object, converting it to JObject throws inside
            // GetCopyData, so the result here is null.
            var copyData = GetCopyData<JObject>(key);
            if (copyData == null) return null;

            // This can be null when the payload has no type property.
            var classType = copyData.Value<string>(TJsonSettings.TypeName);

            // For the interface keys, a type that is missing or unresolved gives null.
            if (key == Key.ITDataLoader)
            {
                // When no type is resolved, this branch falls through to the final return null.
                var type = TConverterTypeList.Get(classType);
                if (type != null)
                    return copyData.ToObject(type);
            }
            else if (key == Key.ITDataWorker)
            {
                var type = TConverterTypeList.Get(classType);
                if (type != null)
                    return copyData.ToObject(type);
            }
            else if (key == Key.ITDataPusher)
            {
                var type = TConverterTypeList.Get(classType);
                if (type != null)
                    return copyData.ToObject(type);
            }
            else
            {
                // Other keys fall back to an untyped object when the type is missing or
                // unresolved.
                if (!string.IsNullOrEmpty(classType) && TConverterTypeList.Get(classType) != null)
                {
                    // This repeats the lookup already made in the condition above.
                    var type = TConverterTypeList.Get(classType);
                    return copyData.ToObject(type);
                }

                return copyData.ToObject<object>();
            }

            return null;
        }

        public static object GetDynamicObject()
        {
            try
            {
                // An exception thrown anywhere below, including on an empty JSON object whose
                // First is null, ends in return null.
                var copyData = JsonConvert.DeserializeObject<JObject>(Clipboard.GetText());
                if (copyData == null) return null;

                Key key = Key.None;
                // For {"TDataWorker":{...}}, the first property's Path is "TDataWorker", which
                // parses. Enum.TryParse also accepts numeric text, so "2" would parse as
                // TDataWorker.
                if (Enum.TryParse<Key>(copyData.First.Path.ToString(), out key) == false)
                {
                    // This fallback handles a flat payload such as {"ConvertType":"ITDataLoader",
                    // ...} with no wrapping property.
                    if (!copyData.ContainsKey("ConvertType") || Enum.TryParse<Key>(copyData.Value<string>("ConvertType"), out key) == false)
                    {
                        return null;
                    }
                }

                // The type is read from the wrapped value, as in GetObjectData, or ConvertType from the
                // top-level object when there is no wrapped object.
                var wrapped = copyData.GetValue(key + "") as JObject;
                var classType = wrapped != null ? wrapped.Value<string>(TJsonSettings.TypeName) : copyData.Value<string>("ConvertType");

                switch (key)
                {
                    case Key.None:
                        return null;
                    case Key.DataFields:
                        // These cases read the clipboard again through GetCopyData. When the key
                        // came from ConvertType and there is no wrapping property, GetCopyData
                        // finds nothing and returns null.
                        return GetCopyData<List<TDataField>>(key);
                    case Key.TDataWorker:
                        return GetCopyData<TDataWorker>(key);
                    case Key.TDbDataFieldBindings:
                        return GetCopyData<List<TDbDataFieldBinding>>(key);
                    case Key.ITDataLoader:
                        var typeLoader = TConverterTypeList.Get(classType);
                        // In the ConvertType case the whole top-level object, ConvertType property
                        // included, is converted.
                        if (typeLoader != null)
                            return (wrapped ?? copyData).ToObject(typeLoader);
                        // An unresolved type leaves the switch and reaches the final return null.
                        break;
                    case Key.TSqlBuilderProject:
                        return GetCopyData<global::BribeFen.TSqlBuilder.TSqlBuilderProject>(key);
                    case Key.ITDataWorker:
                        var typeWorker = TConverterTypeList.Get(classType);
                        if (typeWorker != null)
                            return (wrapped ?? copyData).ToObject(typeWorker);
                        break;
                    case Key.TQueryConditions:
                        return GetCopyData<List<TQueryCondition>>(key);
                    case Key.TDataWorkProject:
                        return GetCopyData<TDataWorkProject>(key);
                    case Key.TDataWorkInterface:
                        return GetCopyData<TDataWorkInterface>(key);
                    case Key.TMappingBaseTable:
                        return GetCopyData<TMappingBaseTable>(key);
                    case Key.TDataCommands:
                        return GetCopyData<List<TDataCommand>>(key);
                    case Key.ITDataPusher:
                        var typePusher = TConverterTypeList.Get(classType);
                        if (typePusher != null)
                            return (wrapped ?? copyData).ToObject(typePusher);
                        break;
                    default:
                        // Only a value outside the named members reaches this line, for example
                        // numeric text "99" parsed by TryParse.
                        return copyData.ToObject<object>();
                }
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
