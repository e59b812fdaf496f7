/*
 * Builds Json.NET settings whose contract resolver writes only properties named by the constructor
 * argument of a JsonProperty attribute on T's public properties. The constructor collects those
 * names once, and CreateProperty attaches a ShouldSerialize check against that set to every
 * property, including inherited ones.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using Ookii.Dialogs.Wpf;

namespace RenneZa.BribeFen.Fragments.TDataWork
{
    /// <summary>
    /// 忽略不带JsonPropertyAttribute的属性
    /// 用于排除掉继承基类时不想被获取该基类的属性
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class TypeOnlyContractResolver<T> : DefaultContractResolver
    {
        private HashSet<string> includeProps;

        public TypeOnlyContractResolver()
        {
            includeProps = new HashSet<string>();
            // 自身的属性添加一个特性，表示是序列化的属性
            foreach (System.Reflection.PropertyInfo item in typeof(T).GetProperties())
            {
                foreach (System.Reflection.CustomAttributeData ca in item.CustomAttributes)
                {
                    if (ca.AttributeType == typeof(JsonPropertyAttribute))
                    {
                        // Only the positional name argument counts, so a bare [JsonProperty] or
                        // one with a named PropertyName argument adds nothing, and that property
                        // is not written.
                        foreach (System.Reflection.CustomAttributeTypedArgument argument in ca.ConstructorArguments)
                        {
                            if (argument.Value != null) includeProps.Add(argument.Value.ToString());
                        }
                    }
                }
            }
        }

        protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            // The check uses the JSON name, so [JsonProperty("id")] on Id is written because both
            // sides are "id"; this affects serialization only, not reading.
            property.ShouldSerialize = (instance) => { return includeProps.Contains(property.PropertyName); };
            return property;
        }

        public static JsonSerializerSettings Settings()
        {
            return new JsonSerializerSettings()
            {
                ContractResolver = new TypeOnlyContractResolver<T>()
            };
        }
    }
}
