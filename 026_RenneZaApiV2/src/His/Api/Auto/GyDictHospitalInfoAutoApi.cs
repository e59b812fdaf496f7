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
    /// Static wrappers for gyDictHospitalInfo; Delete and Get address one record by a single id in
    /// the path.
    /// </summary>
    public class GyDictHospitalInfoAutoApi
    {  

    /// <summary>
    /// GyDictHospitalInfo 添加到数据库
    /// </summary>
    /// <param name="data">GyDictHospitalInfo 数据</param>
    /// <returns></returns>
    public static async Task Insert(GyDictHospitalInfo data)
    { 
       await ServiceRequestV2.Post($"{UrlStatic.得到前台Url()}/gyDictHospitalInfo/") 
             .Json()
             .AddDataValues(data)
             .RequestAsync();
    }                         

    /// <summary>
    /// 更新 GyDictHospitalInfo 数据
    /// </summary>
    /// <param name="data">GyDictHospitalInfo 数据</param>
    /// <returns></returns>
    public static async Task Update(GyDictHospitalInfo data)
    { 
       // Same path as Insert; the record to update is found only by the key inside the JSON body.
       await ServiceRequestV2.Put($"{UrlStatic.得到前台Url()}/gyDictHospitalInfo/") 
             .Json()
             .AddDataValues(data)
             .RequestAsync();
    }                      
 
    /// <summary>
    /// 物理删除 GyDictHospitalInfo 数据
    /// </summary>
    /// <param name="id">GyDictHospitalInfo ID</param>
    /// <returns></returns>
    public static async Task Delete(object id)
    { 
       // The id joins the path through its string form, so its text must match the server key.
       await ServiceRequestV2.Delete($"{UrlStatic.得到前台Url()}/gyDictHospitalInfo/" + id)  
             .RequestAsync();
    }
    
    
                      
    /// <summary>
    /// 得到 GyDictHospitalInfo 通过ID
    /// </summary>
    /// <param name="id">GyDictHospitalInfo ID</param>
    /// <returns>GyDictHospitalInfo 数据</returns>
    public static async Task<GyDictHospitalInfo> Get(object id)
    {
        return (await ServiceRequestV2.Get( $"{UrlStatic.得到前台Url()}/gyDictHospitalInfo/" + id)  
             .RequestAsync())
             .One<GyDictHospitalInfo>("// 未查到GyDictHospitalInfo信息");
    }                   
    }
}
