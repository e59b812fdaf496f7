/*
 * Wraps creating, updating, deleting and reading doctor-uploaded file records as calls to the Pacs
 * service's DocUploadFile resource through ServiceRequestV2. Each method is static, keeps no state
 * and awaits a single request. Insert and Update send the record as a JSON body, while Delete and
 * Get put the id in the path instead.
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
    /// 医生上传文件
    /// </summary>
    public class DocUploadFileAutoApi
    {
        


        /// <summary>
        /// 新增医生上传文件
        /// </summary>
        /// <returns></returns>
        public static async Task Insert(DocUploadFile data)
        {
            await ServiceRequestV2.Post(ServiceApp.Pacs+"DocUploadFile")
            .Json()
            .AddDataValues(data)
            .RequestAsync();
           
        }
       



        /// <summary>
        /// 更新医生上传文件
        /// </summary>
        /// <returns></returns>
        public static async Task Update(DocUploadFile data)
        {
            await ServiceRequestV2.Put(ServiceApp.Pacs + "DocUploadFile")
            .Json()
            .AddDataValues(data)
            .RequestAsync();
        }



        /// <summary>
        /// 删除医生上传文件
        /// </summary>
        /// <returns></returns>
        public static async Task Delete(object id)
        {
            // The id is joined by string concatenation, so its ToString form goes into the path; a
            // null id leaves the path ending in a slash.
            await ServiceRequestV2.Delete(ServiceApp.Pacs + "DocUploadFile/" + id)
            .RequestAsync();
        }
        



        /// <summary>
        /// 医生上传文件
        /// </summary>
        /// <returns></returns>
        public static async Task<DocUploadFile> Get(object id)
        {
            var res = await ServiceRequestV2.Get(ServiceApp.Pacs + "DocUploadFile/" + id)
            .RequestAsync();

            // The record is read from the response's "t" field, so the service must return the
            // entity under that key for this to yield data.
            var t = res.One<DocUploadFile>("t");
            return t;
        }
    }
}
