/*
 * Sends create, update, delete and fetch calls for YbPatientSurgery records to the one endpoint
 * android/web/yb_patient_surgery, with the HTTP verb choosing the operation. Insert and Update
 * carry the whole record as a JSON body, while Delete and Get pass the id and hospital code as
 * arguments, and Get reads the reply as one record.
 */
using System;
using RenneZa.His.Models.Db;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class YbPatientSurgeryAutoApi
    {
	    
         public static async Task Insert(YbPatientSurgery data)
         {
             // POST creates the record, and AddDataValues fills the JSON body from the object's
             // values.
             await ServiceRequestV2.Post("android/web/yb_patient_surgery")
                      .Json()
                      .AddDataValues(data)
                      .RequestAsync();
         }

         /// <summary>
         /// 按主键修改，数据集中必须含有主键
         /// </summary>
	    public static async Task Update(YbPatientSurgery data)
         {
             await ServiceRequestV2.Put("android/web/yb_patient_surgery")
                        .Json()
                        .AddDataValues(data)
                        .RequestAsync();
         }

         /// <summary>
         /// 删除数据
         /// </summary>
         public static async Task Delete(long id, string hospCode)
         {
             // Both id and hosp_code go as arguments, so a row is found by the pair, not by the id
             // alone.
             await ServiceRequestV2.Delete("android/web/yb_patient_surgery")
                       .Arg("id", id.ToString())
                       .Arg("hosp_code", hospCode)
                       .RequestAsync();
         }

         /// <summary>
                  /// 按主键查询
                  /// </summary>
         public static async Task<YbPatientSurgery> Get(long id, string hospCode)
         {
             var response = await ServiceRequestV2.Get("android/web/yb_patient_surgery")
                                     .Arg("id", id.ToString())
                                     .Arg("hosp_code", hospCode)
                                     .RequestAsync();
             return response.One<YbPatientSurgery>();
         }

    }	
}
