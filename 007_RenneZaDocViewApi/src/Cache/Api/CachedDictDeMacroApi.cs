/*
 * Answers macro lookups for a document from the local cache by running a named SQL query and
 * reshaping its first row into id/data pairs. Listing macros is not supported and throws.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.Common.HisCache;
using RenneZa.DocView.Models;
using RenneZa.DocView.Common;
using RenneZa.DocView.Api.Cache.Model;
using Newtonsoft.Json;

namespace RenneZa.DocView.Api.Cache.Api
{
    public class CachedDictDeMacroApi : DocViewApiBase, ICachedDictDeMacroApi
    {

        public CachedDictDeMacroApi(string parentModule, string apiRoot) : base(parentModule, apiRoot)
        {
        }

        public Task<List<Dictionary<string, object>>> GetMacroData(long patientId, int docId, string hospCode, IEnumerable<string> ids)
        {
            return Task.Run(() =>
            {
                //传参
                var requestData = new Dictionary<string, object>
                {
                    {"patientId",patientId},
                   {"docId", docId},
                    { "hospCode",DocSysParam.HospitalCode},
                    { "hospName",DocSysParam.HospitalName},
                    { "userId", DocSysParam.UserId},
                    { "userName", DocSysParam.UserName},
                    {"ids",ids}
                };
                //查询返回
                var result = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(JsonConvert.SerializeObject(HisLocalCacheUtil.QueryDatasBySqlId("DOCTOR_DOCUMENT.Get.selectByIds", requestData, "")));
                // The JSON round trip just above turns whatever QueryDatasBySqlId returns into a
                // list of dictionaries. Only the first row is used, and a null or empty result
                // gives an empty list.
                var returnResult = result?.FirstOrDefault();
                //循环标签
                List<Dictionary<string, object>> items = new List<Dictionary<string, object>>();
                if (returnResult == null)
                    return items;
                // Each column of that row becomes one entry keyed by its column name, with null
                // values sent as an empty string. For example, a row {"M1":"x","M2":null} gives
                // [{id:M1,data:"x"},{id:M2,data:""}].
                foreach (var item in returnResult)
                {
                    items.Add(new Dictionary<string, object>
                    {
                        { "id",item.Key},
                        { "data",item.Value ?? ""}
                    });
                }
                return items;
            });
        }

        public Task<List<DictDeMacro>> List()
        {
            throw new System.NotImplementedException(CacheConst.ONLY_SUPPORT_QUERY);
        }
    }

}
