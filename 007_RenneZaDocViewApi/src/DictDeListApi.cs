/*
 * Client for the body-part control option dictionary. List reads the current hospital's entries.
 * Update sends changed fields by PUT to the UpdateList route. GetSync fetches one entry by id
 * without awaiting, so it blocks the calling thread until the response arrives.
 */
using System.Collections.Generic;
using RenneZa.DocView.Api.Auto;
using RenneZa.DocView.Common;
using RenneZa.DocView.Models;
using Renneza.Service.Client;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace RenneZa.DocView.Api
{
    /// <summary>
    /// 字典:部位控件可选项数据表-DictDeList
    /// </summary>
    public class DictDeListApi : DictDeListAutoApi,IDictDeListApi
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DictDeListApi(string parentModule, string apiRoot) : base(parentModule, apiRoot) {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task Update(long id ,IDictionary<string ,object > postData )
        {
            // Puts the id into the caller's dictionary, overwriting any existing "id" key, so the
            // sent body always carries this id.
            postData["id"] = id;
            await Renneza.Service.Client.ServiceRequestV2.Put(ApiRoot + "/UpdateList")
            .Json()
            .AddDataValues(postData, true, false)
            .RequestAsync("");
               
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<List<DictDeList>> List()
        {
            // Same path shape as the other dictionary lists: ApiRoot, a slash, then the hospital
            // code.
            var info = await Renneza.Service.Client.ServiceRequestV2.Get(ApiRoot + "/" + DocSysParam.HospitalCode).RequestAsync();
                
            return info.List<DictDeList>("list");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Models.DictDeList GetSync(object id)
        {var responseObject = Renneza.Service.Client.ServiceRequestV2.Get(ApiRoot + "/" + id?.ToString()).Request().ResponseEntity.One<Models.DictDeList>("list");
            return responseObject;
        }
        
    }
}
