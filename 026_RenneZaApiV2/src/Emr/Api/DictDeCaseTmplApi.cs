/*
 * Thin static wrappers over the "/emr/dictDeCaseTmplSerivce" endpoint, built with ServiceRequestV2
 * and sharing no state. List reads templates with optional filters. Update and Edit send PUT
 * requests, and Add sends a POST. Add first uploads the template text as a case file, then posts
 * only a reference to it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Emr.Models;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    public class DictDeCaseTmplApi : Auto.DictDeCaseTmplAutoApi
    {
        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="deptId"></param>
        /// <param name="hospCode"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static async Task<List<DictDeCaseTmpl>> List(string hospCode, int? type = null, long? deptId = null, long? userId = null)
        {
            // Optional filters go through ?.ToString(), so a filter that is not given reaches Arg
            // as null rather than as a string.
            var r = await ServiceRequestV2.Get("/emr/dictDeCaseTmplSerivce")
                    .Arg(nameof(hospCode), hospCode)
                    .Arg(nameof(type), type?.ToString())
                    .Arg(nameof(deptId), deptId?.ToString())
                    .Arg(nameof(userId), userId?.ToString())
                    .RequestAsync("");
            // The templates are read from the "data" field of the response.
            return r.List<DictDeCaseTmpl>("data", true);
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Update(Dictionary<string,object> data)
        {
            // Uses the same PUT endpoint as Edit, but passes the opposite flag pair (true, false)
            // to AddDataValues.
            var r = await ServiceRequestV2.Put("/emr/dictDeCaseTmplSerivce")
                    .Json()
                    .AddDataValues(data,true,false)
                    .RequestAsync("");
        }



        /// <summary>
        /// 新增病历模板
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static async Task Add(Dictionary<string, object> postData)
        {
            // postData must hold a string under "content". A missing key throws
            // KeyNotFoundException, and a non-string value throws InvalidCastException before
            // anything is posted.
            var fileId = await CaseCommonApi.UploadCaseFile((string)postData["content"],CaseFileTypes.DictDeCaseTmplContentTxt);
            // The text is sent only after the upload succeeds. The record then carries the empty
            // base64 placeholder, isZip = 1 and the new fileId in place of the inline text.
            postData["content"]=CaseCommonApi.EmptyBase64String;
            postData["isZip"]=1;
            postData["fileId"] = fileId;
            var r = await ServiceRequestV2.Post("/emr/dictDeCaseTmplSerivce")
                    .Json()
                    .AddDataValues(postData,false,true)
                    .RequestAsync("");
        }



        /// <summary>
        /// 修改病历模板
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static async Task Edit(Dictionary<string, object> postData)
        {
            // Unlike Add, Edit uploads nothing, so any "content" in postData is sent inline as
            // given.
            var r = await ServiceRequestV2.Put("/emr/dictDeCaseTmplSerivce")
                    .Json()
                    .AddDataValues(postData, false, true)
                    .RequestAsync("");
        }
    }
}
