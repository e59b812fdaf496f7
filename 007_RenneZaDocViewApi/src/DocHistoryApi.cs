/*
 * Wraps two read endpoints for a patient document's history: one lists its history entries as
 * dynamic objects, the other fetches one entry's content. Both fill the patient and document ids
 * into the route template through Arg. When an entry is flagged as zipped, its content comes from
 * a second call that downloads the file named by FileId through the file API bound to
 * ParentModule.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Api.Auto;
using RenneZa.DocView.Models;
using Renneza.Service.Client;
using RenneZa.His.Common.Helper;

namespace RenneZa.DocView.Api
{
    public class DocHistoryApi : DocHistoryAutoApi, IDocHistoryApi
    {
        public DocHistoryApi(string parentModule, string apiRoot) : base(parentModule, apiRoot)
        {
        }

        public async Task<List<dynamic>> List(long patientId, int docId)
        {

            List<dynamic> result = 
                (await ServiceRequestV2.Get(ApiRoot + "/docs/{patient_id}/{doc_id}/history")
                                      .Arg("patient_id", patientId.ToString())
                                    .Arg("doc_id", docId.ToString())
                                    .RequestAsync())
                                    .Dynamics();
            return result;
        }

        public async Task<DocHistoryContent> GetContent(long patientId, int docId, int historyId)
        {

            DocHistoryContent result =
                (await ServiceRequestV2.Get(ApiRoot + "/docs/{patient_id}/{doc_id}/history/{history_id}/content")
                                      .Arg("patient_id", patientId.ToString())
                                    .Arg("doc_id", docId.ToString())
                                    .Arg("history_id", historyId.ToString())
                                    .RequestAsync())
                                    .One<DocHistoryContent>();
            // IsZip is compared with true, so a null or false flag keeps the content the service
            // returned and skips the download.
            if (result.IsZip == true)
            {
                result.Content = await DocApiCommon.FileApi(ParentModule).DownloadDocFile(result.FileId);
            }
            return result;
        }
    }
}
