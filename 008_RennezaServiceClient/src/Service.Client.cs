/*
 * ResponseEntityV2 turns a JSON response from one of several formats, chosen by an integer type,
 * into common Status, Code, Message, Data and Errors properties, and keeps the raw token for later
 * reads. For several formats the constructor copies the payload under a "result" property of that
 * token, so that every reading method can look in the same place. Dynamics and One read "result"
 * directly. List, PageList and TotalRecord all delegate to One<T>, which picks the node and passes
 * it to JsonObjectConvert. The constructor's mutation of the token must happen before any of these
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Renneza.Service.Client
{
    /// <summary>
    /// 请求响应数据
    /// </summary>
    public class ResponseEntityV2
    {
        /// <summary>
        /// 请求状态
        /// </summary>
        public bool Status { get; set; }

        /// <summary>
        /// 数据对象
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// 状态码
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 错误列表
        /// </summary>
        public object Errors { get; set; }

        /// <summary>
        /// json全对象
        /// </summary>
        private JToken jsonObj;

        /// <summary>
        /// 类型转化
        /// 200 Success
        /// 400 失败
        /// </summary>
        /// <param name="result"></param>
        /// <param name="type">1-png系统，2-口碑，3-汇购，Data类型[{},{}],4- 定制</param>
        public ResponseEntityV2(JToken result,int type)
        {
            // The field refers to the caller's token instance, so the "result" assignments below
            // change the caller's object as well.
            this.jsonObj = result;
            // Type selects the response format; a type not handled below leaves Status false, Code
            // 0 and Message, Data and Errors null.
            if (type == 1)
            {
                // Type 1 already carries its payload under "result", so nothing is copied; Status
                // is true only when code equals 200.
                this.Code = this.jsonObj.Value<int>("code");
                this.Status = this.Code==200;
                this.Message= this.jsonObj.Value<string>("message");
                this.Errors = this.jsonObj.Value<object>("error");
                this.Data = this.jsonObj.Value<object>("result");
            }
            else if (type == 2)
            {
                // The code arrives as text; "0" maps to 200, while any other number, a non-numeric
                // value or a missing code maps to 400 (e.g. "5" → 400).
                if (int.TryParse(this.jsonObj.Value<string>("code"), out int code))
                {
                    this.Code = code == 0? 200:400;
                }
                else
                {
                    this.Code = 400;
                }
                // Success here needs both a zero code and a true "success" flag.
                this.Status = this.Code == 200 && this.jsonObj.Value<bool>("success");
                this.Message = this.jsonObj.Value<string>("message");
                this.Data = this.jsonObj.Value<object>("data");
                // Mirrors "data" under "result" so One, List and Dynamics find the payload where a
                // type 1 response keeps it.
                this.jsonObj["result"] = this.jsonObj.Value<JToken>("data");
            }
            else if (type == 3)
            {
                // Same mapping as type 2 but based on returnCode, and no success flag is
                // consulted.
                if (int.TryParse(this.jsonObj.Value<string>("returnCode"), out int returnCode))
                {
                    this.Code = returnCode == 0 ? 200 : 400 ;
                }
                else
                {
                    this.Code = 400;
                }
                this.Status = this.Code == 200;
                this.Message = this.jsonObj.Value<string>("message");
                this.Data = this.jsonObj.Value<object>("data");
                this.jsonObj["result"] = this.jsonObj.Value<JToken>("data");
            }
            else if (type == 4)
            {
                string code = this.jsonObj.Value<string>("code");
                // The comparison is ordinal and case-sensitive, so "Success" counts as a failure
                // here.
                if ("success".Equals(code))
                {
                    this.Code = 200;
                }
                else
                {
                    this.Code = 400;
                }
                this.Status = this.Code == 200;
                this.Message = this.jsonObj.Value<string>("desc");
                this.Data = this.jsonObj.Value<string>("data");
                // "result" becomes a string value taken from bizContent, so JsonObjectConvert sees
                // a scalar token rather than an object or array.
                this.jsonObj["result"] = this.jsonObj.Value<string>("bizContent");
            }
            else if (type == 5)
            {
                // Default message kept when the code cannot find a better one.
                string desc = "错误信息";
                string successStr = this.jsonObj.Value<string>("success");
                // Lowercasing accepts "true" in any casing; a JSON boolean true is read as the
                // text "True" and also matches.
                if ("true".Equals(successStr?.ToLower()))
                {
                    this.Code = 200;
                }
                else
                {
                    this.Code = 400;
                    var errorInfo = jsonObj.Value<JToken>("errorInfo");
                    try
                    {
                        // Prefers errorInfo.errOriginalMsg and falls back to the top-level
                        // message; if errorInfo is not an object the indexer throws, and the empty
                        // catch keeps the default text.
                        desc = errorInfo == null ? this.jsonObj.Value<string>("message") : errorInfo.Value<string>("errOriginalMsg");
                    }
                    catch (Exception)
                    {

                    }
                }
                this.Status = this.Code == 200;
                this.Message = desc;
                this.Data = this.jsonObj.Value<JToken>("data");
                this.jsonObj["result"] = this.jsonObj.Value<JToken>("data");
            }
            else if (type == 6)
            {
                // Code is only assigned on success, so a failed response leaves Code at 0 rather
                // than 400, and no "result" copy is made.
                string resultCode = this.jsonObj.Value<string>("code");
                if ("success".Equals(resultCode?.ToLower()))
                {
                    this.Code = 200;
                }
                this.Status = this.Code == 200;
                this.Message = this.jsonObj.Value<string>("reason");
                this.Data = this.jsonObj.Value<string>("data");
            }
            else if (type == 7)
            {
                // Nothing is inspected: Status is true, Code stays 0 and Data is the whole token
                // serialized to a JSON string; type 99 behaves identically.
                this.Status = true;
                this.Message = "";
                this.Data = JsonConvert.SerializeObject(this.jsonObj);
            }else if (type == 8)
            {
                // Status text is compared case-insensitively; on failure Code stays 0, and Data
                // holds the token object itself rather than a string.
                string status = this.jsonObj.Value<string>("status");
                if ("success".Equals(status?.ToLower()))
                {
                    this.Code = 200;
                }
                this.Status = this.Code == 200;
                this.Message = this.jsonObj.Value<string>("message");
                this.Data = this.jsonObj;
            }
            else if (type == 99)
            {
                this.Status = true;
                this.Message = "";
                this.Data = JsonConvert.SerializeObject(this.jsonObj);
            }
        }


        #region ===Return to Dynamics
        /// <summary>
        /// 获取动态对象集合
        /// </summary>
        /// <param name="convertStringValue">是否转换为字符串</param>
        /// <returns></returns>
        public List<object> Dynamics(bool convertStringValue = false)
        {
            // Returns null when the token has no "result"; an array result is used directly,
            // anything else must hold its rows under a nested "data" node.
            JToken result = this.jsonObj["result"];
            if (result == null)
            {
                return null;
            }

            if (result.Type == JTokenType.Array)
            {
                if (convertStringValue)
                {
                    return this.GetDynamicsByStringValue(result);
                }
                else
                {
                    // Without string conversion, rows keep their JSON value types inside each
                    // ExpandoObject.
                    return new List<object>(JsonConvert.DeserializeObject<List<ExpandoObject>>(result.ToString()));
                }
            }
            else
            {
                JToken data = result["data"];
                if (data == null)
                {
                    return null;
                }

                if (convertStringValue)
                {
                    return this.GetDynamicsByStringValue(data);
                }
                else
                {
                    return new List<object>(JsonConvert.DeserializeObject<List<ExpandoObject>>(data.ToString()));
                }
            }
        }

        /// <summary>
        /// 获取动态对象集合
        /// </summary>
        /// <param name="jObj"></param>
        /// <returns></returns>
        private List<object> GetDynamicsByStringValue(JToken jObj)
        {
            // Each row becomes an ExpandoObject whose values are all strings, built by walking
            // siblings with First and Next; an empty array yields an empty list, not null.
            if (jObj == null || jObj.Type == JTokenType.Null)
            {
                return null;
            }

            // Each array element must be an object, otherwise this cast throws
            // InvalidCastException.
            JObject element = (JObject)jObj.First;
            var rows = new List<object>();
            while (element != null)
            {
                IDictionary<string, object> objDynamic = new ExpandoObject();
                var property = (JProperty)element.First;
                while (property != null)
                {
                    // Floating-point values pass through decimal before being turned into text,
                    // while every other kind uses the token's own text form.
                    if (property.Value?.Type == JTokenType.Float)
                    {
                        objDynamic[property.Name] = property.Value.ToObject<decimal>().ToString();
                    }
                    else 
                    {
                        objDynamic[property.Name] = property.Value?.ToString() ?? "";
                    }
                    
                    property = (JProperty)property.Next;
                }

                rows.Add((ExpandoObject)objDynamic);

                element = (JObject)element.Next;
            }

            return rows;
        }
        #endregion



        #region === Return to One Entity
        /// <summary>
        /// 返回ExpandoObject
        /// </summary>
        /// <returns></returns>
        public object One()
        {
            // Converts the whole "result" node into one ExpandoObject, or returns null when no
            // "result" exists.
            JToken result = this.jsonObj["result"];
            if (result == null)
            {
                return null;
            }

            return JsonConvert.DeserializeObject<ExpandoObject>(result.ToString());
        }

        /// <summary>
        /// 返回列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filed">result表示直接返回列表 如果返回对的节点名称</param>
        /// <param name="isHis">是否是历史-od 遗留的</param>
        /// <returns></returns>
        public List<T> List<T>(string filed = "result",bool isHis = true)
        {
            // A missing node gives null, not an empty list.
            return this.One<List<T>>(filed, isHis);
        }

        /// <summary>
        /// 返回列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filed">result表示直接返回列表 如果返回对的节点名称</param>
        /// <param name="isHis">是否是历史-od 遗留的(result-filed-data)</param>
        /// <returns></returns>
        public T One<T>(string filed = "result",bool isHis = true)
        {
            // With isHis, filed names a child of "result"; "result" or an empty name means
            // "result" itself. E.g. PageList reads result.list and TotalRecord reads
            // result.totalRecord. Without isHis, filed is looked up at the top level of the token.
            if (isHis)
            {
                if (string.IsNullOrEmpty(filed)) { filed = "result"; }
                JToken result = this.jsonObj["result"];
                if (result == null)
                {
                    // Any missing node returns default(T): null for reference types, 0 for int.
                    return default(T);
                }
                if ("result".Equals(filed))
                {
                    return JsonObjectConvert<T>(result);
                }
                JToken data = result[filed];
                if (data != null)
                {
                    return JsonObjectConvert<T>(data);
                }
                else
                {
                    return default(T);
                }
            }
            else
            {
                JToken jtoken = this.jsonObj[filed];
                if (jtoken != null)
                {
                    return JsonObjectConvert<T>(jtoken);
                }
                else
                {
                    return default(T);
                }
            }

        }

        /// <summary>
        /// 返回记录数
        /// </summary>
        /// <param name="filed">result表示直接返回列表 如果返回对的节点名称</param>
        /// <returns></returns>
        public int TotalRecord(string filed = "totalRecord",bool isHis = true)
        {
            // A missing count returns 0, so an absent total cannot be told apart from an empty
            // one.
            return this.One<int>(filed, isHis);
        }

        /// <summary>
        /// 返回分页列表 od
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filed">列表的节点名称 如果返回对的节点名称</param>
        /// <param name="isHis">是否是历史-od 遗留</param>
        /// <returns></returns>
        public List<T> PageList<T>(string filed = "list" ,bool isHis = true)
        {
            return this.One<List<T>>(filed, isHis);
        }

        /// <summary>
        /// 转化对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="jToken"></param>
        /// <returns></returns>
        private static T JsonObjectConvert<T>(JToken jToken)
        {
            // Objects and arrays are re-serialized and deserialized into T; scalars are converted
            // with Value<T>, so a "25" string or a 25 number both become int 25.
            if (jToken.Type == JTokenType.Object || jToken.Type == JTokenType.Array)
            {
                return JsonConvert.DeserializeObject<T>(jToken.ToString());
            }
            else
            {
                return jToken.Value<T>();
            }
        }

        #endregion
    }
}
