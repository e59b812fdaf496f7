/*
 * Exposes DoctorAdvicePart records of the Pacs service as four static calls. Each call awaits one
 * ServiceRequestV2 request against the DoctorAdvicePart resource, and no state is shared between
 * calls. Insert and Update both send the record as JSON and differ only in verb, POST versus PUT.
 * Delete and Get address one record by appending its id to the path.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Pacs.Models.Db;
namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    /// <summary>
    /// 申请单部位
    /// </summary>
    public class DoctorAdvicePartAutoApi
    {
        


        /// <summary>
        /// 新增申请单部位
        /// </summary>
        /// <returns></returns>
        public static async Task Insert(DoctorAdvicePart data)
        {
            await ServiceRequestV2.Post(ServiceApp.Pacs+"DoctorAdvicePart")
            .Json()
            .AddDataValues(data)
            .RequestAsync();
           
        }
       



        /// <summary>
        /// 更新申请单部位
        /// </summary>
        /// <returns></returns>
        public static async Task Update(DoctorAdvicePart data)
        {
            // Sends the same JSON body as Insert; only the PUT verb distinguishes an update from a
            // create.
            await ServiceRequestV2.Put(ServiceApp.Pacs + "DoctorAdvicePart")
            .Json()
            .AddDataValues(data)
            .RequestAsync();
        }



        /// <summary>
        /// 删除申请单部位
        /// </summary>
        /// <returns></returns>
        public static async Task Delete(object id)
        {
            // The id is appended with string concatenation, so any object works and its ToString
            // text becomes the last path segment.
            await ServiceRequestV2.Delete(ServiceApp.Pacs + "DoctorAdvicePart/" + id)
            .RequestAsync();
        }
        



        /// <summary>
        /// 申请单部位
        /// </summary>
        /// <returns></returns>
        public static async Task<DoctorAdvicePart> Get(object id)
        {
            var res = await ServiceRequestV2.Get(ServiceApp.Pacs + "DoctorAdvicePart/" + id)
            .RequestAsync();

            // Only the "t" field of the response is mapped into a DoctorAdvicePart; any other
            // response fields are not read here.
            var t = res.One<DoctorAdvicePart>("t");
            return t;
        }
    }
}
