/*
 * Extends His with a menu list, shared static company and product names, and a helper that turns
 * JSON response text into a dynamic object exposing Code, Message and Data.
 */
using System.Collections.Generic;
using System.Dynamic;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using RenneZa.Common.Util;

namespace RenneZa.His.Common
{
    public class HIS : His
    {
        public List<object> MenuDatas { get; set; }

        public static string CompanyName { get; set; }
        public static string ProductName { get; set; }

        /// <summary>
        /// 接口返回文本（code、message、result）: Code 为返回码文本，Message 为消息，Data 为 result
        /// </summary>
        public dynamic ApiResult(string text)
        {
            // JToken.Parse throws on text that is not valid JSON, so a malformed response surfaces
            // here as an exception.
            var entity = new ResponseEntityV2(JToken.Parse(text), 1);
            dynamic result = new ExpandoObject();
            // Code is stored as a string, so callers compare it with text rather than numbers.
            result.Code = entity.Code.ToString();
            result.Message = entity.Message;
            result.Data = entity.Data;
            return result;
        }
    }
}
