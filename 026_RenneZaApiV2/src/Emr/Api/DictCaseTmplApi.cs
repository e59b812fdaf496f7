/*
 * Wraps the case-template category service at the URL configured under
 * AppSetting.API_DICT_CASE_TMPL_URL. List sends its filters as named arguments on a GET, GetDetail
 * fetches one record, Edit sends a PUT with the given values as JSON, and Add POSTs a new record.
 * Add first stores the template body as a case file, so the posted record carries only a
 * placeholder body, a zip flag and the returned file id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using Renneza.Service.Client;
using Newtonsoft.Json.Linq;
namespace RenneZa.Api.V2.Emr.Api
{

    /// <summary>
    /// 模板分类应用
    /// </summary>
    public class DictCaseTmplApi : DictCaseTmplAutoApi
    {
        public static async Task<List<DictCaseTmpl>> List(string dataType, string hospCode,
            long? deptId = null, long? userId = null, string type = null, long? pid = null, string key = null, int? creatorType1 = null, int? creatorType2 = null, int? sex1 = null, int? sex2 = null, string standardId = null)
        {
            // The nullable filters are turned into strings before being handed to Arg.
            var result = await ServiceRequestV2.Get(Common.Config.Get(AppSetting.API_DICT_CASE_TMPL_URL))
                   .Arg("dataType", dataType)
                   .Arg("hospCode", hospCode)
                   .Arg("deptId", deptId?.ToString())
                   .Arg("userId", userId?.ToString())
                   .Arg("pid", pid?.ToString())
                   .Arg("type", type)
                   .Arg("key", key)
                   .Arg("creatorType1", creatorType1?.ToString())
                   .Arg("creatorType2", creatorType2.ToString())
                   .Arg("sex1", sex1?.ToString())
                   .Arg("sex2", sex2?.ToString())
                   .Arg("standardId", standardId)
                   .RequestAsync();
            // The reply is mapped into a typed list of DictCaseTmpl records.
            return result.List<DictCaseTmpl>();
        }
        public static async Task<object> GetDetail(long id)
        {
            // The id is appended directly to the configured URL with no separator added, and the
            // single record comes back untyped as object.
            return await ServiceRequestV2.Get(Common.Config.Get(AppSetting.API_DICT_CASE_TMPL_URL) + id).RequestOne();
        }

        public static async Task Edit(Dictionary<string, object> postData)
        {
            var result = await ServiceRequestV2.Put(Common.Config.Get(AppSetting.API_DICT_CASE_TMPL_URL)).Json()
                                            .AddDataValues(postData).RequestAsync();
        }

        /// <summary>
        /// postData must hold a string under "Content" (the key its callers fill): a missing key throws KeyNotFoundException
        /// and a non-string throws InvalidCastException.
        /// </summary>
        public static async Task Add(Dictionary<string, object> postData)
        {
            string file = null;
            // The upload runs before any key is rewritten, so if it throws, postData still holds
            // its original Content.
            file = await CaseCommonApi.UploadCaseFile((string)postData["Content"]);
            // postData is changed in place, so after the call the caller's dictionary holds the
            // placeholder body, isZip 1 and the uploaded file id.
            postData["Content"] = CaseCommonApi.EmptyBase64String;
            postData["isZip"] = 1;
            postData["fileId"] = file;
            await ServiceRequestV2.Post(Common.Config.Get(AppSetting.API_DICT_CASE_TMPL_URL)).Json()
                                            .AddDataValues(postData).RequestAsync();
        }
    }

}
