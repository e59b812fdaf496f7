/*
 * Client for the clinical item dictionary. List fetches the entries for the hospital set in
 * DocSysParam.HospitalCode with one GET request, then reads them from the response.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RenneZa.DocView.Api.Auto;
using RenneZa.DocView.Common;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api
{
    /// <summary>
    /// 字典:临床项目表-DictDeComplex
    /// </summary>
    public class DictDeComplexApi : DictDeComplexAutoApi,IDictDeComplexApi
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DictDeComplexApi(string parentModule, string apiRoot) : base(parentModule, apiRoot) {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<List<DictDeComplex>> List()
        {
            // The URL is ApiRoot, a slash, then the hospital code: ApiRoot "/api/complex" with
            // code "H01" gives "/api/complex/H01". The items are read from the response's "list"
            // entry.
            var info =await Renneza.Service.Client.ServiceRequestV2.Get(ApiRoot + "/" + DocSysParam.HospitalCode)  
                .RequestAsync("");
           return  info.List<DictDeComplex>("list");
        }
    }
}
