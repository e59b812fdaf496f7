/*
 * Gives DictDeDocTmplContent records the same four static calls, all aimed at the route from
 * MethodTitleUtil.Title(URL_DEDOCTMPLCONTENT_3). Writes carry the entity as a JSON body, sent with
 * Post for a new record and Put for a changed one, while reads and deletes put the id into the
 * URL. Nothing is cached or shared between calls.
 */
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Pacs.Models.Db;
using RenneZa.Common;
using System;
namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    /// <summary>
    /// 字典科室医生签名内容接口
    /// </summary>
    public class DictDeDocTmplContentAutoApi
    {
        /// <summary>
        /// 新增
        /// </summary>
        public static async Task Insert(DictDeDocTmplContent data)
        {
           // AddDataValues puts the whole entity into the JSON body, and no id is added to the
           // URL.
           await ServiceRequestV2.Post(Renneza.Pacs.Api.MethodTitleUtil.Title(RenneZa.Pacs.ApiUrl.URL_DEDOCTMPLCONTENT_3))
                .Json()
                .AddDataValues(data)
                .RequestAsync("", true);
        }
        
         /// <summary>
        /// 修改
        /// </summary>
        public static async Task Update(DictDeDocTmplContent data)
        {
           await ServiceRequestV2.Put(Renneza.Pacs.Api.MethodTitleUtil.Title(RenneZa.Pacs.ApiUrl.URL_DEDOCTMPLCONTENT_3))
                .Json()
                .AddDataValues(data)
                .RequestAsync("", true);
        }
        
        /// <summary>
        /// 删除
        /// </summary>
        public static async Task Delete(object id)
        {
            // The result is assigned but never read, so the only outcome of this method is that
            // the awaited request completes. A null id leaves the route unchanged because
            // concatenating null adds nothing.
            ResponseEntityV2 result =  await ServiceRequestV2.Delete(Renneza.Pacs.Api.MethodTitleUtil.Title(RenneZa.Pacs.ApiUrl.URL_DEDOCTMPLCONTENT_3)+id?.ToString())
                .RequestAsync("", true);
        }
        /// <summary>
        /// 获取
        /// </summary>
        public static async Task<DictDeDocTmplContent> Get(object id)
        {
            ResponseEntityV2 result =  await ServiceRequestV2.Get(Renneza.Pacs.Api.MethodTitleUtil.Title(RenneZa.Pacs.ApiUrl.URL_DEDOCTMPLCONTENT_3)+id?.ToString())
                .RequestAsync("", true);
 
            // Takes one DictDeDocTmplContent from the response table named by OLD_PARAMS.TABLE.
            return result.One<DictDeDocTmplContent>(OLD_PARAMS.TABLE, true);
        }
    }
}
