/*
 * Exposes the doc-infos resource of the service at ApiRoot as four async calls. Insert and Update
 * send a whole DocInfo as a JSON body by POST and PUT. Delete and Get name one record by patientId
 * and docId, sent as request arguments. Each call builds its request through the fluent
 * ServiceRequestV2 chain and awaits it, and only Get reads the response.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.DocView;
using RenneZa.DocView.Models;

//<Auto>
namespace RenneZa.DocView.Api.Auto
{
    /// <summary>
    /// 文档管理  文档管理模块的Api
    /// </summary>
    public class DocInfoAutoApi : DocViewApiBase
    {
        /// <summary>
        /// Both arguments go straight to DocViewApiBase; every URL below is built from its ApiRoot.
        /// </summary>
        public DocInfoAutoApi(string parentModule, string apiRoot) : base(parentModule, apiRoot) { }

        /// <summary>
        /// 文档管理
        /// </summary>
        /// <param name="data">文档</param>
        public async Task Insert(DocInfo data)
        {
            // The response is awaited but not read, so the caller gets no record back.
            await Renneza.Service.Client.ServiceRequestV2
                    .Post($"{ApiRoot}/api/v1/doc-infos")
                    .Json().AddDataValues(data, true, false)
                    .RequestAsync();
        }
        /// <summary>
        /// 文档管理
        /// </summary>
        /// <param name="data">文档</param>
        public async Task Update(DocInfo data)
        {
            // Uses the same URL and body building as Insert and differs only in the PUT verb.
            await Renneza.Service.Client.ServiceRequestV2
                .Put($"{ApiRoot}/api/v1/doc-infos")
                .Json().AddDataValues(data, true, false)
                .RequestAsync();
        }
        /// <summary>
        /// 文档管理
        /// </summary>
        /// <param name="patientId">病人Id</param>
        /// <param name="docId">文档Id</param>
        public async Task Delete(long patientId, int docId)
        {
            // The ids are turned into strings with ToString, so a docId of 12 is sent as the
            // argument value 12.
            await Renneza.Service.Client.ServiceRequestV2
                    .Delete($"{ApiRoot}/api/v1/doc-infos")
                    .Arg("patientId", patientId.ToString()).Arg("docId", docId.ToString())
                    .RequestAsync();
        }
        /// <summary>
        /// 文档管理
        /// </summary>
        /// <param name="patientId">病人Id</param>
        /// <param name="docId">文档Id</param>
        public async Task<DocInfo> Get(long patientId, int docId)
        {
            var resp = await Renneza.Service.Client.ServiceRequestV2
                        .Get($"{ApiRoot}/api/v1/doc-infos")
                        .Arg("patientId", patientId.ToString()).Arg("docId", docId.ToString())
                        .RequestAsync();

            // The DocInfo is read from the response's data entry, and no other part of the
            // response is used.
            return resp.One<DocInfo>("data", true);
        }
    }
}
//</Auto>
