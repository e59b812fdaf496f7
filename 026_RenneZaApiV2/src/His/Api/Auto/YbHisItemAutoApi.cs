/*
 * Exposes the remote service's YbHisItem resource as four static async calls. Each call builds one
 * request with ServiceRequestV2, awaits it, and keeps no state, so the calls can run in any order.
 */
namespace RenneZa.Api.V2.His.Api.Auto
{
    using System.Threading.Tasks;

    /// <summary>
    /// 医保医疗费用项目信息---(接口由服务自动生成) 
    /// </summary>
    public class YbHisItemAutoApi
    {
        /// <summary>
        /// 添加 
        /// </summary>
        public static async Task Insert(RenneZa.His.Models.Db.YbHisItem data)
        {
            await Renneza.Service.Client.ServiceRequestV2.Post("/V2/RenneZa/His/YbHisItem").Json().AddDataValues(data).RequestAsync();
        }
        /// <summary>
        /// 修改 
        /// </summary>
        public static async Task Update(RenneZa.His.Models.Db.YbHisItem data)
        {
            // Same body as Insert, but sent with PUT to the same collection route.
            await Renneza.Service.Client.ServiceRequestV2.Put("/V2/RenneZa/His/YbHisItem").Json().AddDataValues(data).RequestAsync();
        }
        /// <summary>
        /// 删除 
        /// </summary>
        public static async Task Delete(object id)
        {
            // The id is appended by string concatenation, so its ToString text becomes the last
            // path segment. A null id leaves the route ending in a slash.
            await Renneza.Service.Client.ServiceRequestV2.Delete("/V2/RenneZa/His/YbHisItem/" + id).RequestAsync();
        }

        /// <summary>
        /// 查询 
        /// </summary>
        public static async Task<RenneZa.His.Models.Db.YbHisItem> Get(object id)
        {
            // The awaited response is turned into a single YbHisItem with One.
            return (await Renneza.Service.Client.ServiceRequestV2.Get("/V2/RenneZa/His/YbHisItem/" + id).RequestAsync()).One<RenneZa.His.Models.Db.YbHisItem>();
        }

    }
}
