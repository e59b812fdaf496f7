/*
 * Reads case history from a remote service: one call lists the history entries for a patient and
 * document, another fetches a single entry's content and, when the entry is flagged as zipped,
 * downloads its file from the case file store.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Emr;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.Pacs.Models;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.Emr.Api
{
    public class CaseHistoryApi : CaseHistoryAutoApi
    {
        public static async Task<List<dynamic>> List(long patientId,int docId) 
        {
            var resp = await ServiceRequestV2.Get("9001").Arg("patientId",patientId.ToString()).Arg("docId",docId.ToString()).RequestAsync();
            return resp.Dynamics();
        }

        public static async Task<CaseHistoryContent> GetContent(long patientId, int docId, int historyId)
        {
            var resp = await ServiceRequestV2.Get("9003").Arg("patientId", patientId.ToString()).Arg("docId", docId.ToString())
                .Arg("historyId", historyId.ToString()).RequestAsync();
            var result = resp.One<CaseHistoryContent>();
            // Content is replaced only when IsZip is exactly true; with false or null, the Content
            // the service returned is kept.
            if(result.IsZip == true)
            {
                result.Content = await CaseCommonApi.DownloadCaseFile(result.FileId);
            }
            return result;
        }
    }
    
}
