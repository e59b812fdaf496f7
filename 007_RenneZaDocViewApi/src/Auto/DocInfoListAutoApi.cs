/*
 * Exposes four query actions of the service at ApiRoot as async calls. Each one posts a
 * PatientQuery filter to its own actions endpoint and returns the QueryInfo read from the
 * response's data entry. The methods differ only in the endpoint path, so a new query follows the
 * same build, await and unwrap sequence. Apart from what the base class holds, the calls share no
 * state, so they can be made in any order.
 */
using System;
using System.Threading.Tasks;
using RenneZa.DocView;
using RenneZa.DocView.Models;
using Renneza.Service.Client;

//<Auto>
namespace RenneZa.DocView.Api.Auto
{
    /// <summary>
    /// 查询 查询模块的Api
    /// </summary>
    public class DocInfoListAutoApi : DocViewApiBase
    {
        /// <summary>
        /// Both arguments go to DocViewApiBase, which supplies the ApiRoot that prefixes each
        /// action path.
        /// </summary>
        public DocInfoListAutoApi(string parentModule, string apiRoot) : base(parentModule, apiRoot) { }

        /// <summary>
        /// QueryInfo
        /// </summary>
        public async Task<QueryInfo> QueryDocViewList(PatientQuery filter)
        {
            // The filter is attached with AddFilter rather than as a JSON body, unlike the
            // document calls.
            var resp = await Renneza.Service.Client.ServiceRequestV2
                                .Post($"{ApiRoot}/api/v1/actions/query-doc-view-list")
                                .AddFilter(filter)
                                .RequestAsync();

            return resp.One<QueryInfo>("data", true);
        }
        /// <summary>
        /// QueryInfo
        /// </summary>
        public async Task<QueryInfo> QueryNeedDocInfoList(PatientQuery filter)
        {
            // Apart from the endpoint path, this call repeats QueryDocViewList.
            var resp = await Renneza.Service.Client.ServiceRequestV2
                                .Post($"{ApiRoot}/api/v1/actions/query-need-doc-info-list")
                                .AddFilter(filter)
                                .RequestAsync();

            return resp.One<QueryInfo>("data", true);
        }
        /// <summary>
        /// QueryInfo
        /// </summary>
        public async Task<QueryInfo> QueryDocInfoList(PatientQuery filter)
        {
            // Apart from the endpoint path, this call repeats QueryDocViewList and takes the same
            // PatientQuery filter.
            var resp = await Renneza.Service.Client.ServiceRequestV2
                                .Post($"{ApiRoot}/api/v1/actions/query-doc-info-list")
                                .AddFilter(filter)
                                .RequestAsync();

            return resp.One<QueryInfo>("data", true);
        }
        /// <summary>
        /// QueryInfo
        /// </summary>
        public async Task<QueryInfo> QuerySetupNodeTemplateConvert(PatientQuery filter)
        {
            // Apart from the endpoint path, this call repeats QueryDocViewList.
            var resp = await Renneza.Service.Client.ServiceRequestV2
                                .Post($"{ApiRoot}/api/v1/actions/query-setup-node-template-convert")
                                .AddFilter(filter)
                                .RequestAsync();

            // Only the data entry of the response becomes the returned QueryInfo.
            return resp.One<QueryInfo>("data", true);
        }
    }
}
//</Auto>
