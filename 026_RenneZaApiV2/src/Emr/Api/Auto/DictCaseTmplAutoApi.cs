/*
 * Wraps remote calls for DictCaseTmpl records: each static method builds one ServiceRequestV2
 * request against the DictCaseTmpl path and awaits it, with no state shared between calls.
 */
using System;
using System.Threading.Tasks;


using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Common.Model;

using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class DictCaseTmplAutoApi 
    {
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="data"></param>
        public static async Task Insert(DictCaseTmpl data)
        {
            // Insert posts the whole object as a JSON body to the bare collection path; unlike
            // Delete and Get, no identifier goes into the URL.
            var response = await ServiceRequestV2.Post("DictCaseTmpl").Json().AddDataValues(data).RequestAsync();
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="data"></param>
        public static async Task Update(DictCaseTmpl data)
        {
            var response = await ServiceRequestV2.Put("DictCaseTmpl").Json().AddDataValues(data).RequestAsync();
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        public static async Task Delete(object id)
        {
            // The id is joined by string concatenation, so 42 becomes DictCaseTmpl/42 and a null
            // id leaves just DictCaseTmpl/.
            var response = await ServiceRequestV2.Delete("DictCaseTmpl/" + id).RequestAsync();
        }
        /// <summary>
        /// Get
        /// </summary>
        /// <param name="id"></param>
        public static async Task<DictCaseTmpl> Get(object id)
        {
            var response = await ServiceRequestV2.Get("DictCaseTmpl/" + id).RequestAsync();
            // Reads one DictCaseTmpl out of the response, passing 数据 to One.
            return response.One<DictCaseTmpl>("数据");
        }
    }
}
