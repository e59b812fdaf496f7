/*
 * Wraps the endpoint android/web/yb_project_detail for YbTordaVioetail records: Insert posts and
 * Update puts the record as a JSON body, while Delete and Get carry the key in the URL path and
 * Get reads the reply as one record.
 */
using System;
using RenneZa.His.Models.Db;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class YbTordaVioetailAutoApi
    {
	    
         public static async Task Insert(YbTordaVioetail data)
         {
             await ServiceRequestV2.Post("android/web/yb_project_detail")
                      .Json()
                      .AddDataValues(data)
                      .RequestAsync();
         }

         /// <summary>
         /// 按主键修改，数据集中必须含有主键
         /// </summary>
	    public static async Task Update(YbTordaVioetail data)
         {
             await ServiceRequestV2.Put("android/web/yb_project_detail")
                        .Json()
                        .AddDataValues(data)
                        .RequestAsync();
         }

         /// <summary>
         /// 删除数据
         /// </summary>
         public static async Task Delete(object id)
         {
             // The id is joined to the path through its string form, so id 42 gives
             // android/web/yb_project_detail/42, and a null id leaves the path ending in a slash.
             await ServiceRequestV2.Delete("android/web/yb_project_detail/"  + id)
                       .RequestAsync();
         }

         /// <summary>
                  /// 按主键查询
                  /// </summary>
         public static async Task<YbTordaVioetail> Get(object id)
         {
             var response = await ServiceRequestV2.Get("android/web/yb_project_detail/"  + id)
                                     .RequestAsync();
             return response.One<YbTordaVioetail>();
         }

    }	
}
