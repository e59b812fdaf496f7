/*
 * Wraps the remote front-end service's endpoints for GyDictZhenLiaoInfo records in static async
 * calls. Each method builds its URL from UrlStatic.得到前台Url() plus "/gyDictZhenLiaoInfo/". Insert
 * and Update send the record as a JSON body. Delete and Get identify a record by the projectCode
 * and hospitalCode pair. The methods share no state and can be called in any order.
 */
#region            using System.
using System.Threading.Tasks;
#endregion
#region            using Renneza.

using RenneZa.His.Models.Db;
using Renneza.Service.Client;
#endregion


namespace RenneZa.Api.V2.His.Api.Auto
{
    /// <summary>
    /// Every member is static, so callers never need an instance.
    /// </summary>
    public class GyDictZhenLiaoInfoAutoApi
    {  

    /// <summary>
    /// GyDictZhenLiaoInfo 添加到数据库
    /// </summary>
    /// <param name="data">GyDictZhenLiaoInfo 数据</param>
    /// <returns></returns>
    public static async Task Insert(GyDictZhenLiaoInfo data)
    { 
       // Insert and Update use the same path and differ only in HTTP verb: POST here, PUT in
       // Update.
       await ServiceRequestV2.Post($"{UrlStatic.得到前台Url()}/gyDictZhenLiaoInfo/") 
             .Json()
             .AddDataValues(data)
             .RequestAsync();
    }                         

    /// <summary>
    /// 更新 GyDictZhenLiaoInfo 数据
    /// </summary>
    /// <param name="data">GyDictZhenLiaoInfo 数据</param>
    /// <returns></returns>
    public static async Task Update(GyDictZhenLiaoInfo data)
    { 
       await ServiceRequestV2.Put($"{UrlStatic.得到前台Url()}/gyDictZhenLiaoInfo/") 
             .Json()
             .AddDataValues(data)
             .RequestAsync();
    }                      
 
    /// <summary>
    /// 物理删除 GyDictZhenLiaoInfo 数据
    /// </summary>
    /// <param name="projectCode">GyDictZhenLiaoInfo ProjectCode</param>
    /// <param name="hospitalCode">GyDictZhenLiaoInfo HospitalCode</param>
    /// <returns></returns>
    public static async Task Delete(string projectCode,string hospitalCode)
    { 
       // The codes are attached with Arg rather than appended to the path, since the key is a pair
       // of values.
       await ServiceRequestV2.Delete($"{UrlStatic.得到前台Url()}/gyDictZhenLiaoInfo/")
             .Arg("projectCode",projectCode)
             .Arg("hospitalCode",hospitalCode)
             .RequestAsync();
    }
    
    
                      
    /// <summary>
    /// 得到 GyDictZhenLiaoInfo 通过ID
    /// </summary>
    /// <param name="projectCode">GyDictZhenLiaoInfo ProjectCode</param>
    /// <param name="hospitalCode">GyDictZhenLiaoInfo HospitalCode</param>
    /// <returns>GyDictZhenLiaoInfo 数据</returns>
    public static async Task<GyDictZhenLiaoInfo> Get(string projectCode,string hospitalCode)
    {
        // One turns the response into a single record; the text passed to it reports that no
        // GyDictZhenLiaoInfo was found.
        return (await ServiceRequestV2.Get( $"{UrlStatic.得到前台Url()}/gyDictZhenLiaoInfo/" )
             .Arg("projectCode",projectCode)
             .Arg("hospitalCode",hospitalCode)
             .RequestAsync())
             .One<GyDictZhenLiaoInfo>("// 未查到GyDictZhenLiaoInfo信息");
    }
 
    }
}
