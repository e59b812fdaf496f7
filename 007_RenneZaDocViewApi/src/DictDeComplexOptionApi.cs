/*
 * Client for the clinical item option dictionary. List fetches the options that belong to one
 * item, and the item is named by deId in the request path.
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
    /// 字典:临床项目选项表-DictDeComplexOption
    /// </summary>
    public class DictDeComplexOptionApi : DictDeComplexOptionAutoApi,IDictDeComplexOptionApi
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DictDeComplexOptionApi(string parentModule, string apiRoot) : base(parentModule, apiRoot) {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async  Task<List<DictDeComplexOption>> List(string deId)
        {
            // deId is appended as is, so "42" requests ApiRoot + "/42". A null deId leaves the URL
            // ending in "/", because string concatenation treats null as empty.
            var info = await Renneza.Service.Client.ServiceRequestV2.Get(ApiRoot + "/" +deId).RequestAsync("");
           return info.List<DictDeComplexOption>("list");
        }
    }
}
