/*
 * Wraps the remote anesthesia-record service in four static async calls, each building one request
 * to a nursing.anesthesiarec route and awaiting it; no state is kept, so calls can be made in any
 * order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    //@@WriteOnce
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "IdentifierTypo")]
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    public class AnesthesiaRecAutoApi
    {
        /// <summary>
        /// 查看
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task<AnesthesiaRec> Get(object id)
        {
            // A null id appends nothing to the route, because ?. yields null and string
            // concatenation treats null as empty, so the request goes to the bare one/ path.
            var resp = await ServiceRequestV2.Get("nursing.anesthesiarec.one/" + id?.ToString())
                .RequestAsync();
            // The record is parsed from the response's data field.
            return resp.One<AnesthesiaRec>("data", true);
        }
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Insert(AnesthesiaRec data)
        {
            // Insert and Update hit the same save route with the record as a JSON body; only the
            // HTTP verb, POST here and PUT in Update, tells them apart.
            await ServiceRequestV2.Post("nursing.anesthesiarec.save").Json()
                .AddDataValues(data)
                .RequestAsync();
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Update(AnesthesiaRec data)
        {
            // PUT on the shared save route marks this as an update.
            await ServiceRequestV2.Put("nursing.anesthesiarec.save").Json()
                .AddDataValues(data)
                .RequestAsync();
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task Delete(object id)
        {
            // The id goes in the path, as in Get, and nothing is returned.
            await ServiceRequestV2.Delete("nursing.anesthesiarec.one/" + id?.ToString())
                .RequestAsync();
        }
    }
}
