/*
 * Wraps adding, updating, deleting and reading a PuerperalNursingSheet record as static calls to a
 * remote service through ServiceRequestV2. The class keeps no state, so the calls can be made in
 * any order.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenneZa.Emr.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
        public class PuerperalNursingSheetAutoApi
    {
///<summary>
///新增
///</summary> 
public static async Task Insert(PuerperalNursingSheet data)
        {
            await ServiceRequestV2.Post("api/PuerperalNursingSheetAutoApi/Save")
                      .Json()
                      .AddDataValues(data)
                      .RequestAsync();
        }
		
		///<summary>
        ///更新
        ///</summary> 
        public static async Task Update(PuerperalNursingSheet data)
        {
            // Uses the same Save route as Insert. Only the HTTP verb, PUT instead of POST, tells
            // the service to update a record rather than add one.
            await ServiceRequestV2.Put("api/PuerperalNursingSheetAutoApi/Save")
                      .Json()
                      .AddDataValues(data)
                      .RequestAsync();
        }
		
		///<summary>
        ///删除
        ///</summary>
        public static async Task Delete(object id)
        {
            // The id is added to the query string as text, and a null id leaves nothing after
            // "id=".
            await ServiceRequestV2.Delete("api/PuerperalNursingSheetAutoApi/Delete?id=" + id?.ToString())
                .RequestAsync();
        }
		
		///<summary>
        ///读取
        ///</summary>
        public static async Task<PuerperalNursingSheet> Get(object id)
        {
            var mCallResult = await  ServiceRequestV2.Get("api/PuerperalNursingSheetAutoApi/Retrive?id=" + id?.ToString())
                .RequestAsync();
                           
            // The record is read from the "d" member of the service's reply.
            return mCallResult.One<PuerperalNursingSheet>("d", true);
        }
		
		
    }

}
