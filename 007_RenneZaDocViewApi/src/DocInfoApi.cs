/*
 * Client for the document endpoints: add, update, version lookup and listing a patient's
 * documents. Add and UpdateContent follow one sequence. The XHTML in Content is first uploaded as
 * a file under the caller's uid. Then Content is replaced with the empty placeholder, IsZip is set
 * to 1 and FileId is set to the upload's id before the JSON body is posted or put. The upload must
 * finish first, since its id goes into the body.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Api.Auto;
using RenneZa.DocView.Models;
using RenneZa.His.Common.Helper;
using Renneza.Service.Client;

namespace RenneZa.DocView.Api
{
    public class DocInfoApi : DocInfoAutoApi, IDocInfoApi
    {
        public DocInfoApi(string parentModule, string apiRoot) : base(parentModule, apiRoot)
        {
        }

        public async Task<string> Add(Dictionary<string, dynamic> postData)
        {
            // A missing Content or uid key makes the dictionary indexer throw before any upload,
            // and a non-string Content makes the cast throw.
            var xhtml = (string)postData[Literal.Content];

            var docAttachmentId = await DocApiCommon.FileApi(ParentModule).UploadDocFile(xhtml, postData[Literal.uid].ToString());

            //言几将Content设為空，兼容旧版本 
            postData[Literal.Content] = DocFileApi.EmptyBase64String;
            postData[Literal.IsZip] = 1;
            postData[Literal.FileId] = docAttachmentId;
           string string_result = (await ServiceRequestV2.Post(ApiRoot + "/docs")
                                   .Json()
                        .AddDataValues(postData)
                        .RequestAsync())
                        .One<string>();

            return string_result;

        }

        public async Task<int?> GetVersion(long patientId, int docId)
        {

            int? version =
                (await ServiceRequestV2.Get(ApiRoot + "/docs/{patient_id}/{doc_id}/version")
                                      .Arg("patient_id", patientId.ToString())
                                    .Arg("doc_id", docId.ToString())
                                    .RequestAsync())
                                    .One<int?>();
            return version;
        }

        public async Task<List<DocInfo>> List(string hospCode, long patientId, string userId = null, string standardId = null)
        {
            List<DocInfo> docs = 
                (await ServiceRequestV2.Get(ApiRoot + "/docs")
                                      .Arg("hosp_code", hospCode)
                                      .Arg("patient_id", patientId.ToString())
                                      .Arg("uid", userId)
                                      .Arg("standard_id", standardId)
                                      .RequestAsync())
                                      .List<DocInfo>();
            return docs;
        }

        public async Task UpdateContent(Dictionary<string, dynamic> postData)
        {
            var xhtml = (string)postData[Literal.Content];
            string docAttachmentId = await DocApiCommon.FileApi(ParentModule).UploadDocFile(xhtml, postData[Literal.uid].ToString());

            //言几将Content设為空，兼容旧版本 
            postData[Literal.Content] = DocFileApi.EmptyBase64String;
            postData[Literal.IsZip] = 1;
            postData[Literal.FileId] = docAttachmentId;

           // Unlike Add, the response is not read; the task completes when the request does.
           await ServiceRequestV2.Put(ApiRoot + "/docs")
                                   .Json()
                        .AddDataValues(postData, true)
                        .RequestAsync();
        }
    }
}
