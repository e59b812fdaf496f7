/*
 * Wraps three DipPatient calls: Save sends the caller's dictionary as a JSON PUT body, Import
 * sends one as a JSON POST body, and List adds size and page to the query values and returns a
 * Paged result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client.Data;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    public class DipPatientApi : Auto.DipPatientAutoApi
    {
        /// <summary>
        /// 批量保存列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Save(Dictionary<string, object> data)
        {
            // Each dictionary entry becomes a JSON data value of the PUT body.
            var response = await ServiceRequestV2.Put(ApiConstant.DipPatientSave)
                .Json()
                .AddDataValues(data)
                .RequestAsync();
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="queryData"></param>
        /// <param name="size"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public static async Task<Paged<DipPatient>> List(
            Dictionary<string, object> queryData, int size, int page)
        {
            // The paging values are added after the caller's query values, and ListPage then
            // performs the call and produces the Paged result.
            var request = new ReqV2();
            request.Api(ApiConstant.DipPatientList)
                .Json()
                .AddDataValues(queryData)
                .Add(AppConstant.Size, size)
                .Add(AppConstant.Page, page);
            return await request.ListPage<DipPatient>();
        }

        /// <summary>
        /// 导入DIP数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Import(Dictionary<string, object> data)
        {
            // The JSON body is built the same way as in Save, but it is sent with POST to the
            // import path.
            var response = await ServiceRequestV2.Post(ApiConstant.DipPatientImport)
                .Json()
                .AddDataValues(data)
                .RequestAsync();
        }
    }
}
