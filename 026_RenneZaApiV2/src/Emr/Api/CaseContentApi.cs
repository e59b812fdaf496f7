/*
 * Fetches one patient's case document from the WdCenter service and, if the record names a stored
 * file, replaces its content with that file's download. The FromTmpl flag selects which file field
 * is used.
 */
using System;
using System.Threading.Tasks;
using System.Security.Cryptography;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// 完整病例文档(不包括自动生成的部分)
    /// </summary>
    public class CaseContentApi : Auto.CaseContentAutoApi
    {
        /// <summary>
        /// 根据文档ID查找病例文档内容
        /// </summary>
        /// <param name="patientId">病人ID</param>        
        /// <returns></returns>
        public async static Task<object> FindDocContentByDocId(long patientId, int docId, bool fromTmpl = false)
        {
            // FromTmpl is sent as "1" or "0".
            var result = (await ServiceRequestV2.Get(WdService.WdCenter).Arg("PatientId", patientId.ToString()).Arg("DocId", docId.ToString())
                .Arg("FromTmpl", fromTmpl ? "1" : "0")
                .RequestAsync());
            // The record is dynamic, so its field names are resolved only at runtime.
            dynamic doc = result.One();

            //v3.3.0.4 FromTmpl=1,则需要从模板中获取DocContent
            if (fromTmpl)
            {
                // Adding "" turns a null field into an empty string, so with no file name the
                // service's own DocContent is kept.
                if (doc.DocTmplFile + "" != "")
                    doc.DocContent = await CaseCommonApi.DownloadCaseFile(doc.DocTmplFile);
            }
            else
            {
                if (doc.DocContentFile + "" != "")
                    doc.DocContent = await CaseCommonApi.DownloadCaseFile(doc.DocContentFile);
            }

            return doc;
        }

    }
}
