/*
 * Pushes work data to a remote service when a data-work run reaches this step. Its settings (data
 * id, target, request kind, version flag) are kept in base-class storage under their property
 * names and serialized with JSON keys. Push picks a path by the v2 flag. The v2 path reads the
 * data dictionary from the context, collects the codes of array and struct fields, builds a URL
 * and body for the request kind, and posts them as JSON. The v1 path only sets the cancel flag
 * when the kind is "V2" and the data is absent.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using BribeFen.TDataWork;
using Renneza.Service.Client;

namespace RenneZa.BribeFen.Fragments.TDataWork.Pusher
{
    /// <summary>
    /// 请求服务推送器
    /// </summary>
    public class TRequestServicePusher : ITDataPusher
    {
        /// <summary>
        /// 数据编号
        /// </summary>
        [JsonProperty("data_id")]
        public string DataId 
        {
            // Storage is keyed by the property name, so renaming a property changes the key its
            // value is stored under.
            get => GetString(nameof(DataId));
            set => SetValue(value, nameof(DataId));
        }
        
        /// <summary>
        /// 接口地址
        /// </summary>
        [JsonProperty("api")]
        public string Api
        {
            get => GetString(nameof(Api));
            set => SetValue(value, nameof(Api));
        }
        
        /// <summary>
        /// 接口类型
        /// </summary>
        [JsonProperty("api_type")]
        public string ApiType
        {
            get => GetString(nameof(ApiType));
            set => SetValue(value, nameof(ApiType));
        }
        
        /// <summary>
        /// 是否使用v2版本
        /// </summary>
        [JsonProperty("v2")]
        public bool IsV2
        {
            get => GetBool(nameof(IsV2));
            set => SetValue(value, nameof(IsV2));
        }
        public override void Push(TDataWorkContext context)
        {
            // The path is chosen by IsV2 alone; ApiType is checked later, inside each path.
            if(IsV2)
                RequestV2(context);
            else 
                RequestV1(context);
        }

        /// <summary>
        /// V1请求服务
        /// </summary>
        private void RequestV1(TDataWorkContext context)
        {
            // Only the "V2" kind is checked here: a null entry cancels the run, and every other
            // kind leaves the context unchanged.
            if ("V2".Equals(ApiType))
            {
                if (context[DataId] == null)
                {
                    context.IsCancel = true;
                    return;
                }
            }
        }
        
        /// <summary>
        /// V2请求服务
        /// </summary>
        private void RequestV2(TDataWorkContext context)
        {
            // The cast gives null both when the entry is missing and when it is not a string-keyed
            // dictionary; either case cancels the run before anything is sent.
            var data = context[DataId] as IDictionary<string,object>;
            if (data == null)
            {
                context.IsCancel = true;
                return;
            }
            var dataFields = context.GetDataFields(DataId);
            // A null field list leaves tables null, and the Select result is lazy, so it is only
            // enumerated when the body is serialized.
            var tables = dataFields?.FindAll(f => f.Type == "array" || f.Type == "struct").Select(f => f.Code);
            IDictionary<string, object> dataDefine = new Dictionary<string, object>
            {
                { "scripts", new object[] { } },
                { "data", data },
                { "data_tables", tables },
            };
            // For example, kind "SERVICE" with Api "calc" gives the url
            // "v2/admin/test?VERSION=2.0&method=", and "calc" goes into the body's method entry,
            // not the query string.
            var url = "v2/admin/";
            if ("V2".Equals(ApiType))
            {
                if (context[DataId] == null)
                {
                    context.IsCancel = true;
                    return;
                }

                url += "data_work?VERSION=2.0&method=";
                dataDefine["method"] = Api;
            }
            else if ("SERVICE".Equals(ApiType))
            {
                url += "test?VERSION=2.0&method=";
                dataDefine["method"] = Api;
            }
            else if ("URL".Equals(ApiType))
            {
                // For "URL", Api is used as the whole address, and the raw data dictionary is
                // posted alone, without scripts or tables.
                url = Api;
                dataDefine = data;
            }
            else
            {
                // Any other kind, including null, throws before a request is made.
                throw new System.Exception("未知的请求类型:" + ApiType);
            }
            // Errors raised by the request are not caught here.
            ServiceRequestV2.Post(url).Json().AddDataValues(dataDefine).Request();
        }
    }
}
