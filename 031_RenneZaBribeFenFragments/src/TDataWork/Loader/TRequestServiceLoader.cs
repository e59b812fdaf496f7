/*
 * Loads data by posting a request to a remote service, taking the request values from the
 * data-work context and an optional parameter list. Load builds the parameter list, adding paging
 * fields for paged results, and gathers the values. It checks a context cache keyed by CacheId
 * plus a hash of those values, then calls RequestV2 or RequestV1 and stores the result under the
 * same key. RequestV2 picks the endpoint, posts the values and reshapes the response by
 * ResultType. GetDataFieldsList adds the mapped fields of the configured parameter source.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using BribeFen.TDataWork;
using BribeFen.TDataWork.Model;
using BribeFen.TMapping;
using Renneza.Service.Client;

namespace RenneZa.BribeFen.Fragments.TDataWork.Loader
{
    public class TRequestServiceLoader : ITDataLoader
    {
        [JsonProperty("param_data_id")]
        public string ParamDataId { get { return GetString(); } set { SetValue(value); } }

        [JsonProperty("param_config")]
        public TMappingInterface ParamConfig { get { return (TMappingInterface)GetValue(); } set { SetValue(value); } }

        [JsonProperty("api_id")]
        public string ServiceId { get { return GetString(); } set { SetValue(value); } }

        [JsonProperty("api_name")]
        public string ServiceName { get { return GetString(); } set { SetValue(value); } }

        [JsonProperty("result_type")]
        public string ResultType { get { return GetString(); } set { SetValue(value); } }

        [JsonProperty("sql_id")]
        public string SqlId { get { return GetString(); } set { SetValue(value); } }

        [JsonProperty("cache_id")]
        public string CacheId { get { return GetString(); } set { SetValue(value); } }

        [JsonProperty("params")]
        public List<TParamsField> Params { get { return (List<TParamsField>)GetValue(); } set { SetValue(value); } }

        [JsonProperty("v2")]
        public bool IsV2 { get { return GetBool(); } set { SetValue(value); } }

        public override object Load(TDataWorkContext context)
        {
            // A copy is made so the paging fields appended below never change the configured
            // Params list itself.
            List<TParamsField> ps=Params!=null? new List<TParamsField>(Params): new List<TParamsField>();
            if("paged".Equals(ResultType))
            {
                // V2 pages by page_size and page_index, while the other branch uses start and
                // limit.
                if (IsV2)
                {
                    ps.Add(new TParamsField { Name = "页大小", Code = "page_size", Type = "整数" });
                    ps.Add(new TParamsField { Name = "页号", Code = "page_index", Type = "整数" });
                }
                else
                {
                    ps.Add(new TParamsField { Name = "起点", Code = "start", Type = "整数" });
                    ps.Add(new TParamsField { Name = "数量", Code = "limit", Type = "整数" });
                }
            }
            // Without ParamDataId the values are built straight from the context; with it, they
            // are read as a dictionary stored under that id. Both paths are guided by ps.
            var data = string.IsNullOrEmpty(ParamDataId) ? context.BuildValue(ps) : context.ValueOf<Dictionary<string,object>>(ParamDataId, ps);
            var cid = "";
            if (!string.IsNullOrEmpty(CacheId))
            {
                // The key joins CacheId with the hash of the serialized values, so each distinct
                // set of values gets its own entry; for example, CacheId "users" and hash 123 give
                // "users_123".
                cid=CacheId + "_" + JsonConvert.SerializeObject(data).GetHashCode().ToString();
                if (context.ExistsCache(cid))
                {
                    return context.GetCache(cid);
                }
            }
            var result = IsV2 ? RequestV2(data) : RequestV1(data);
            // cid stays empty when CacheId is unset, so nothing is cached in that case.
            if (!string.IsNullOrEmpty(cid))
            {
                context.Cache(cid,result);
            }
            return result;
        }

        private object RequestV2(Dictionary<string,object> data)
        {
            // The codes of configured params with either numeric type label are sent as
            // int_params. This reads Params, not the copy made in Load, so the added paging fields
            // are not listed, and the result is null when Params is null.
            var splits = Params?.FindAll((f) => "整数".Equals(f.Type) || "数字".Equals(f.Type))?.Select((f) => f.Code);
            var param = new Dictionary<string, object> { { "api_id", ServiceId }, { "sql_values", new object[] { } }, { "data", data }, { "int_params", splits } };
            var api = "/api/service";
            if ("paged".Equals(ResultType))
            {
                // Missing paging values fall back to page_size 999999 and page_index 0.
                if (!data.ContainsKey("page_size"))
                {
                    param["page_size"] = 999999;
                }
                else
                {
                    param["page_size"] = data["page_size"];
                }
                if (!data.ContainsKey("page_index"))
                {
                    param["page_index"] = 0;
                }
                else
                {
                    param["page_index"] = data["page_index"];
                }
                api += "/paged";
            }
            else
            {
                api += "/list";
            }
            if(!string.IsNullOrEmpty(ServiceName)&& !"default".Equals(ServiceName))
            {
                // A named service replaces the whole path with ServiceName, a slash and ServiceId,
                // dropping the /paged or /list suffix while the paging values stay in the body;
                // for example, "svc" and "42" give "svc/42".
                api = (ServiceName.EndsWith("/") ? ServiceName : ServiceName + "/") + ServiceId;
            }
            var result = ServiceRequestV2.Post(api).Json().AddDataValues(param).Request().ResponseEntity;
            object response = result;
            // For "list" the entity's rows are returned, for "model" only the first row or null,
            // and for "paged" the rows plus the total count; any other type gets the raw entity.
            if ("list".Equals(ResultType))
            {
                response = result.Dynamics();
            }
            else if ("model".Equals(ResultType))
            {
                response = result.Dynamics()?.FirstOrDefault();
            }
            else if ("paged".Equals(ResultType))
            {
                response = new global::BribeFen.Model.TPaged<dynamic>()
                {
                    DataList=result.Dynamics(),
                    Total=result.TotalRecord()
                };
            }
            return response;
        }

        private object RequestV1(Dictionary<string, object> postData)
        {
            return null;
        }

        public override Dictionary<string, List<TDataField>> GetDataFieldsList(Dictionary<string, List<TDataField>> filled)
        {
            var ls = base.GetDataFieldsList(filled);
            ls = ls ?? new Dictionary<string, List<TDataField>>();
            // Only when both ParamDataId and ParamConfig are set are the first base table's
            // mappings added under its table code, replacing any entry the base call produced.
            if (!string.IsNullOrEmpty(ParamDataId)&&ParamConfig!=null)
            {
                TMappingBaseTable ct = ParamConfig.BaseTableList[0];
                // The serialize-then-deserialize round trip turns the mapping entries into
                // TDataField objects, using the TypeOnlyContractResolver settings for TDataField.
                ls[ct.MappingTableCode] = JsonConvert.DeserializeObject<List<TDataField>>(JsonConvert.SerializeObject(ct.MappingList, TypeOnlyContractResolver<TDataField>.Settings()));
            }
            return ls;
        }
    }
}
