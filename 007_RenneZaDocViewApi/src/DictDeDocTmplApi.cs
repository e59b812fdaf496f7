/*
 * Wraps the document-template admin endpoints of a remote service: add, edit, fetch one template
 * with its content, list templates, and a bulk update. When the zip flag is set and content is
 * present, Add and Edit first upload the base64 content through the module's file API. They then
 * send only the returned file id, with the content replaced by the empty marker. GetContent
 * reverses this by downloading the content when the record is flagged as zipped. GetContent and
 * List both push their results into the shared cached template API.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Api.Auto;
using RenneZa.DocView.Api.Cache;
using RenneZa.DocView.Models;
using Renneza.Service.Client;

namespace RenneZa.DocView.Api
{
    public class DictDeDocTmplApi : DictDeDocTmplAutoApi, IDictDeDocTmplApi
    {
        public DictDeDocTmplApi(string parentModule, string apiRoot)
            : base(parentModule, apiRoot)
        {
        }
        public async Task Add(Dictionary<string, object> postData, bool isZip = true)
        {
            // postData must contain the "fileBase64Str" key or the indexer throws; a value that is
            // not a string becomes null and skips the upload.
            var fileBase64Str = postData["fileBase64Str"] as string;
            if (isZip&&!string.IsNullOrEmpty(fileBase64Str))
            {
                var resultId = await DocApiCommon.FileApi(ParentModule).UploadDocFile(fileBase64Str);
                // The body then carries the empty marker instead of the content, isZip as 1 and
                // fileId as the upload result.
                postData["fileBase64Str"] = DocFileApi.EmptyBase64String;
                postData["isZip"] = 1;
                postData["fileId"] = resultId;

            }
            await ServiceRequestV2.Post($"{ApiRoot}/admin/api/dict_de_doc_tmpl/add")
                .Json().AddDataValues(postData)
                .RequestAsync();
        }

        public async Task Edit(Dictionary<string, object> postData, bool isZip = true)
        {
            // Same upload step as Add; only the PUT to the update endpoint differs.
            var fileBase64Str = postData["fileBase64Str"] as string;
            if (isZip&&!string.IsNullOrEmpty(fileBase64Str))
            {
                var resultId = await DocApiCommon.FileApi(ParentModule).UploadDocFile(fileBase64Str);
                postData["fileBase64Str"] = DocFileApi.EmptyBase64String;
                postData["isZip"] = 1;
                postData["fileId"] = resultId;

            }
            await ServiceRequestV2.Put($"{ApiRoot}/admin/api/dict_de_doc_tmpl/update")
              .Json().AddDataValues(postData)
              .RequestAsync();
        }

        public async Task<DictDeDocTmplContent> GetContent(object id)
        {
            var result = (await ServiceRequestV2.Get($"{ApiRoot}/admin/api/dict_de_doc_tmpl/getOne/{id}")
              .RequestAsync()).One<DictDeDocTmplContent>();
            // A null IsZip counts as false, so Content is kept as returned.
            if (result.IsZip.GetValueOrDefault())
            {
                result.Content = await DocApiCommon.FileApi(ParentModule).DownloadDocFile(result.FileId);
            }
            // Caching runs after the download, so the cached record holds the downloaded content.
            WdCachedDocViewApiFactory.Instance.CachedDictDeDocTmplApi.SaveContent(result);
            return result;

        }

        public async Task<List<DictDeDocTmpl>> List(string hospCode, int? type = null, long? deptId = null, long? userId = null, object pid = null)
        {
            // Optional filters are converted with ToString only when set; unset ones pass null.
            var result = (await ServiceRequestV2.Get($"{ApiRoot}/admin/api/dict_de_doc_tmpl/list")
              .Arg(nameof(hospCode), hospCode)
              .Arg(nameof(type), type?.ToString())
              .Arg(nameof(deptId), deptId?.ToString())
              .Arg(nameof(userId), userId?.ToString())
              .Arg(nameof(pid), pid?.ToString())
              .RequestAsync()).List<DictDeDocTmpl>();
            WdCachedDocViewApiFactory.Instance.CachedDictDeDocTmplApi.SaveList(result);
            return result;
        }

        public async Task Update(Dictionary<string, object> postData)
        {
            // Unlike Edit, there is no upload step, so postData is sent unchanged.
            await ServiceRequestV2.Put($"{ApiRoot}/admin/api/dict_de_doc_tmpl/update_all")
                  .Json().AddDataValues(postData)
                  .RequestAsync();
        }
    }
}
