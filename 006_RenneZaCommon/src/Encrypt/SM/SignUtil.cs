using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RenneZa.Common.Encrypt.SM
{
    /// <summary>
    /// 签名原文：字段按名称升序，跳过空值，拼成 key=value&amp;...，末尾加 key=appSecret。
    /// 对象和数组的值取其紧凑JSON文本。
    /// </summary>
    public static class SignUtil
    {
        public static string getSignText(JObject jsonObject, string appSecret)
        {
            var sb = new StringBuilder();
            foreach (var prop in jsonObject.Properties().OrderBy(p => p.Name, StringComparer.Ordinal))
            {
                JToken value = prop.Value;
                if (value == null || value.Type == JTokenType.Null || value.Type == JTokenType.Undefined)
                {
                    continue;
                }
                string text = value.Type == JTokenType.String ? (string)value : value.ToString(Formatting.None);
                if (string.IsNullOrWhiteSpace(text))
                {
                    continue;
                }
                sb.Append(prop.Name).Append('=').Append(text).Append('&');
            }
            return sb.Append("key=").Append(appSecret).ToString();
        }
    }
}
