/*
 * Sends create, update, delete and fetch requests for DictCaseTmplContent records through
 * ServiceRequestV2; each method builds one request, awaits it and keeps no state, so the calls
 * need no fixed order.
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
    public class DictCaseTmplContentAutoApi 
    {
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="data"></param>
        public static async Task Insert(DictCaseTmplContent data)
        {
            var response = await ServiceRequestV2.Post("DictCaseTmplContent").Json().AddDataValues(data).RequestAsync();
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="data"></param>
        public static async Task Update(DictCaseTmplContent data)
        {
            // Update differs from Insert only in using PUT; both send the full object as a JSON
            // body.
            var response = await ServiceRequestV2.Put("DictCaseTmplContent").Json().AddDataValues(data).RequestAsync();
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        public static async Task Delete(object id)
        {
            // Because id is an object, its ToString text is appended, so an id of 7 yields
            // DictCaseTmplContent/7.
            var response = await ServiceRequestV2.Delete("DictCaseTmplContent/" + id).RequestAsync();
        }
        /// <summary>
        /// Get
        /// </summary>
        /// <param name="id"></param>
        public static async Task<DictCaseTmplContent> Get(object id)
        {
            var response = await ServiceRequestV2.Get("DictCaseTmplContent/" + id).RequestAsync();
            // The returned record comes from One called with 数据; what happens when that entry is
            // absent depends on One.
            return response.One<DictCaseTmplContent>("数据");
        }
    }
}
