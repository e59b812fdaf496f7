/*
 * Sends add, update, delete and read requests for QcCaseCheck records to a remote service through
 * static ServiceRequestV2 calls. The class holds no state between requests.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenneZa.Emr.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
        public class QcCaseCheckAutoApi
    {
///<summary>
///新增
///</summary> 
public static async Task Insert(QcCaseCheck data)
        {
            await ServiceRequestV2.Post("api/QcCaseCheckAutoApi/Save")
                      .Json()
                      .AddDataValues(data)
                      .RequestAsync();
        }
		
		///<summary>
        ///更新
        ///</summary> 
        public static async Task Update(QcCaseCheck data)
        {
            // PUT to the Save route marks an update, while Insert POSTs to the same route.
            await ServiceRequestV2.Put("api/QcCaseCheckAutoApi/Save")
                      .Json()
                      .AddDataValues(data)
                      .RequestAsync();
        }
		
		///<summary>
        ///删除
        ///</summary>
        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete("api/QcCaseCheckAutoApi/Delete?id=" + id?.ToString())
                .RequestAsync();
        }
		
		///<summary>
        ///读取
        ///</summary>
        public static async Task<QcCaseCheck> Get(object id)
        {
            // The id's string form goes straight into the query string, so an id of 7 gives
            // "api/QcCaseCheckAutoApi/Retrive?id=7".
            var mCallResult = await  ServiceRequestV2.Get("api/QcCaseCheckAutoApi/Retrive?id=" + id?.ToString())
                .RequestAsync();
                           
            // Returns the QcCaseCheck read from the "d" member of the reply.
            return mCallResult.One<QcCaseCheck>("d", true);
        }
		
		
    }

}
