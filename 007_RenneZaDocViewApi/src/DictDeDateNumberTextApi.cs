/*
 * Client for the indicator date and number dictionary. List reads the current hospital's entries
 * filtered by kind. Update sends one entry's fields as JSON in a PUT to the Update route. The two
 * calls are independent, so Update needs no prior List.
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
    /// 字典:指标日期数值表-DictDeDateNumberText
    /// </summary>
    public class DictDeDateNumberTextApi : DictDeDateNumberTextAutoApi,IDictDeDateNumberTextApi
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DictDeDateNumberTextApi(string parentModule, string apiRoot) : base(parentModule, apiRoot) {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<List<DictDeDateNumberText>> List(int kind)
        {
            // kind goes into the query string, so kind 2 with hospital code "H01" requests ApiRoot
            // + "/H01?kind=2".
            var info = await Renneza.Service.Client.ServiceRequestV2.Get(ApiRoot + "/" + DocSysParam.HospitalCode + "?kind=" + kind.ToString()).RequestAsync();
                
            return info.List<DictDeDateNumberText>("list");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task Update(long id ,IDictionary<string ,object > postData )
        {
            // The id argument is written into the caller's dictionary before sending and replaces
            // any "id" already there. The dictionary stays changed after the call returns.
            postData["id"] = id;
            await Renneza.Service.Client.ServiceRequestV2.Put(ApiRoot + "/Update")
            .Json()
            .AddDataValues(postData, true, false)
            .RequestAsync("");
               
        }
    }
}
