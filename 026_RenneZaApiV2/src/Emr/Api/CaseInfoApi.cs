/*
 * Static wrappers for a remote service that stores case documents per patient, each building one
 * request with ServiceRequestV2, awaiting it and, where a result is expected, reading it from the
 * response. Lookups, deletes and most updates send their values as query arguments, while Add,
 * SaveAs, UpdatePrintInfo and UpdateContent send JSON bodies. Add and UpdateContent first upload
 * the document content through CaseCommonApi and then send the upload result in place of the raw
 * content. No state is kept between calls.
 */
using Newtonsoft.Json;
using Renneza.Service.Client;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;

namespace RenneZa.Api.V2.Emr.Api
{
    public class CaseInfoApi : Auto.CaseInfoAutoApi
    {
        public async static Task<List<CaseInfo>> List(string hospCode, long patientId, string userId = null, string standardId = null)
        {
            // patientId is turned into a string for the query, while userId and standardId are
            // handed to Arg exactly as given, including null.
            var rsp = await ServiceRequestV2.Get(ServiceUrlEmr.CaseInfoList).Arg(ApiParams.HospCode, hospCode).Arg(ApiParams.PatientId, patientId.ToString())
                .Arg(ApiParams.UserId, userId).Arg(ApiParams.StandardId, standardId).RequestAsync();
            // The response is read as a list of CaseInfo records.
            return rsp.List<CaseInfo>();
        }

        public async static Task<string> Add(Dictionary<string, object> postData)
        {
            // The upload runs before the record is posted, so its result can go into
            // ResultDataZip. A missing ResultData or DocName key throws KeyNotFoundException, a
            // non-string ResultData throws InvalidCastException, and a null DocName throws
            // NullReferenceException.
            var datas = await CaseCommonApi.UploadCaseFile((string)postData[ApiParams.ResultData], postData[ApiParams.DocName].ToString());
            // These three assignments change the caller's dictionary, so the caller sees the
            // replaced values after the call. The posted body carries the uploaded data in
            // ResultDataZip and an empty placeholder in ResultData.
            postData[ApiParams.ResultData] = CaseCommonApi.EmptyBase64String;
            postData[ApiParams.IsSaveBase64] = 1;
            postData[ApiParams.ResultDataZip] = datas;

            var rsp = await ServiceRequestV2.Post(ServiceUrlEmr.CaseInfoPost).Json().AddDataValues(postData).RequestAsync();
            // The response is read as a single string.
            return rsp.One<string>();
        }

        public async static Task Edit(Dictionary<string, object> postData)
        {
            await ServiceRequestV2.Put(ServiceUrlEmr.CaseInfoPut).Json().AddDataValues(postData).RequestAsync();
        }

        /// <summary>
        /// A nullable int is returned, so a response with no value can come back as null.
        /// </summary>
        public async static Task<int?> GetVersion(long patientId, int docId)
        {
            var rsp = await ServiceRequestV2.Get(ServiceUrlEmr.CaseInfoGetVersion).Arg(ApiParams.PatientId, patientId.ToString()).Arg(ApiParams.DocId, docId.ToString()).RequestAsync();
            return rsp.One<int?>();
        }

        public async static Task Delete(long patientId, int docId)
        {
            await ServiceRequestV2.Delete(ServiceUrlEmr.CaseInfoDelete).Arg(ApiParams.PatientId, patientId.ToString()).Arg(ApiParams.DocId, docId.ToString()).RequestAsync();
        }

        public async static Task Recover(long patientId, int docId, int? dirId)
        {
            // A null dirId gives null through the ?. operator, so Arg receives null rather than a
            // number string.
            await ServiceRequestV2.Put(ServiceUrlEmr.CaseInfoRecover).Arg(ApiParams.PatientId, patientId.ToString()).Arg(ApiParams.DocId, docId.ToString())
                .Arg(ApiParams.DirId, dirId?.ToString()).RequestAsync();
        }

        public async static Task<CaseModel> GetModel(long patientId, int docId)
        {
            var rsp = await ServiceRequestV2.Get(ServiceUrlEmr.CaseInfoGetModel).Arg(ApiParams.PatientId, patientId.ToString()).Arg(ApiParams.DocId, docId.ToString()).RequestAsync();
            return rsp.One<CaseModel>();
        }

        public async static Task MoveIdx(long patientId, int fromDirId, int fromDocId, int fromDocIdx, int toDirId, int toDocId, int toDocIdx)
        {
            // Source and target positions are sent together, each as directory id, document id and
            // index.
            await ServiceRequestV2.Put(ServiceUrlEmr.CaseInfoMoveIdx).Arg(ApiParams.PatientId, patientId.ToString())
                .Arg(ApiParams.FromDirId, fromDirId.ToString()).Arg(ApiParams.FromDocId, fromDocId.ToString()).Arg(ApiParams.FromDocIdx, fromDocIdx.ToString())
                .Arg(ApiParams.ToDirId, toDirId.ToString()).Arg(ApiParams.ToDocId, toDocId.ToString()).Arg(ApiParams.ToDocIdx, toDocIdx.ToString())
                .RequestAsync();
        }
                  
        public async static Task Move(long patientId, int docId, string dirId)
        {
            // Unlike Recover, dirId is already a string and is passed on unchanged.
            await ServiceRequestV2.Put(ServiceUrlEmr.CaseInfoMove).Arg(ApiParams.PatientId, patientId.ToString()).Arg(ApiParams.DocId, docId.ToString())
                .Arg(ApiParams.DirId, dirId).RequestAsync();
        }

        public async static Task UpdatePrintDate(string docs)
        {
            // docs is sent as one query string, so the caller must already have combined the
            // documents into it.
            await ServiceRequestV2.Put(ServiceUrlEmr.CaseInfoUpdatePrintDate).Arg(ApiParams.Docs, docs).RequestAsync();
        }

        public async static Task UpdatePrintInfo(long patientId, long dirId, string hospCode, List<Dictionary<string, object>> docs)
        {
            // Unlike UpdatePrintDate, this sends a JSON body that includes the list of document
            // dictionaries.
            await ServiceRequestV2.Put(ServiceUrlEmr.CaseInfoUpdatePrintInfo).Json()
                .Add(ApiParams.PatientId, patientId).Add(ApiParams.DirId, dirId).Add(ApiParams.HospCode, hospCode).Add(ApiParams.Docs, docs).RequestAsync();
        }

        public async static Task SaveAs(string hospCode, long patientId, int docId, int dirId, string asDocName, int isQc)
        {
            // patientId is added as a long, while dirId, docId and isQc are converted to strings
            // first.
            await ServiceRequestV2.Post(ServiceUrlEmr.CaseInfoSaveAs).Json().Add(ApiParams.HospCode, hospCode).Add(ApiParams.PatientId, patientId)
                .Add(ApiParams.DirId, dirId.ToString()).Add(ApiParams.DocId, docId.ToString()).Add(ApiParams.AsDocName, asDocName).Add(ApiParams.IsQc, isQc.ToString())
                .RequestAsync();
        }

        public async static Task UpdateContent(Dictionary<string, object> postData)
        {
            // This is the same preparation as in Add, including the changes to the caller's
            // dictionary, but the record is sent with PUT and nothing is returned.
            var datas = await CaseCommonApi.UploadCaseFile((string)postData[ApiParams.ResultData], postData[ApiParams.DocName].ToString());
            postData[ApiParams.ResultData] = CaseCommonApi.EmptyBase64String;
            postData[ApiParams.IsSaveBase64] = 1;
            postData[ApiParams.ResultDataZip] = datas;

            await ServiceRequestV2.Put(ServiceUrlEmr.CaseInfoUpdateContent).Json().AddDataValues(postData).RequestAsync();
        }

        public async static Task Sign(long patientId, string docIds, bool cancel)
        {
            // The cancel flag is sent as AppConstV2.TrueVal or FalseVal, not as a C# bool.
            await ServiceRequestV2.Put(ServiceUrlEmr.CaseInfoSign).Arg(ApiParams.PatientId, patientId.ToString()).Arg(ApiParams.DocIds, docIds)
                .Arg(ApiParams.Cancel, cancel ? AppConstV2.TrueVal : AppConstV2.FalseVal)
                .RequestAsync();
        }

        public async static Task Audit(long patientId, string docIds, bool cancel)
        {
            // This builds the same request shape as Sign but sends it to the audit endpoint.
            await ServiceRequestV2.Put(ServiceUrlEmr.CaseInfoAudit).Arg(ApiParams.PatientId, patientId.ToString()).Arg(ApiParams.DocIds, docIds)
                .Arg(ApiParams.Cancel, cancel ? AppConstV2.TrueVal : AppConstV2.FalseVal)
                .RequestAsync();
        }
    }
}
