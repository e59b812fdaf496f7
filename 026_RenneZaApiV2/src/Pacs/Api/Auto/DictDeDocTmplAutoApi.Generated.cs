/*
 * Wraps create, update, delete and fetch calls for DictDeDocTmpl records as stateless static async
 * methods, all built on the route from MethodTitleUtil.Title(URL_DEDOCTMPL_4). Insert and Update
 * send the whole entity as a JSON body, while Delete and Get append the id to the route instead.
 */
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Pacs.Models.Db;
using RenneZa.Common;
using System;
namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    /// <summary>
    /// 科室医生签名表模板接口
    /// </summary>
    public class DictDeDocTmplAutoApi
    {
        /// <summary>
        /// 新增
        /// </summary>
        public static async Task Insert(DictDeDocTmpl data)
        {
           // Insert and Update share this route, so the verb alone (Post here, Put in Update)
           // tells the two writes apart.
           await ServiceRequestV2.Post(Renneza.Pacs.Api.MethodTitleUtil.Title(RenneZa.Pacs.ApiUrl.URL_DEDOCTMPL_4))
                .Json()
                .AddDataValues(data)
                .RequestAsync("", true);
        }
        
         /// <summary>
        /// 修改
        /// </summary>
        public static async Task Update(DictDeDocTmpl data)
        {
           await ServiceRequestV2.Put(Renneza.Pacs.Api.MethodTitleUtil.Title(RenneZa.Pacs.ApiUrl.URL_DEDOCTMPL_4))
                .Json()
                .AddDataValues(data)
                .RequestAsync("", true);
        }
        
        /// <summary>
        /// 删除
        /// </summary>
        public static async Task Delete(object id)
        {
            // The id is joined directly onto the route with no separator added here. For a null
            // id, id?.ToString() yields null and string concatenation treats it as empty, so the
            // request goes to the bare route.
            ResponseEntityV2 result =  await ServiceRequestV2.Delete(Renneza.Pacs.Api.MethodTitleUtil.Title(RenneZa.Pacs.ApiUrl.URL_DEDOCTMPL_4)+id?.ToString())
                .RequestAsync("", true);
        }
        /// <summary>
        /// 获取
        /// </summary>
        public static async Task<DictDeDocTmpl> Get(object id)
        {
            ResponseEntityV2 result =  await ServiceRequestV2.Get(Renneza.Pacs.Api.MethodTitleUtil.Title(RenneZa.Pacs.ApiUrl.URL_DEDOCTMPL_4)+id?.ToString())
                .RequestAsync("", true);
 
            // Reads a single DictDeDocTmpl from the response, looked up under the OLD_PARAMS.TABLE
            // key.
            return result.One<DictDeDocTmpl>(OLD_PARAMS.TABLE, true);
        }
    }
}
