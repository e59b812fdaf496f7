/*
 * Gives the same add, update, delete and get pattern over the remote YbMobilePayment resource.
 * Every method sends a single awaited request through ServiceRequestV2, and none of them shares
 * any state.
 */
namespace RenneZa.Api.V2.His.Api.Auto
{
    using System.Threading.Tasks;

    /// <summary>
    /// 扫码支付信息表用于记录医保结算的失败信息方便后续重新交易支付---(接口由服务自动生成) 
    /// </summary>
    public class YbMobilePaymentAutoApi
    {
        /// <summary>
        /// 添加 
        /// </summary>
        public static async Task Insert(RenneZa.His.Models.Db.YbMobilePayment data)
        {
            // The record goes out as the JSON body of a POST to the collection route, and nothing
            // is returned.
            await Renneza.Service.Client.ServiceRequestV2.Post("/V2/RenneZa/His/YbMobilePayment").Json().AddDataValues(data).RequestAsync();
        }
        /// <summary>
        /// 修改 
        /// </summary>
        public static async Task Update(RenneZa.His.Models.Db.YbMobilePayment data)
        {
            await Renneza.Service.Client.ServiceRequestV2.Put("/V2/RenneZa/His/YbMobilePayment").Json().AddDataValues(data).RequestAsync();
        }
        /// <summary>
        /// 删除 
        /// </summary>
        public static async Task Delete(object id)
        {
            // The id's text form is appended to the route to address the record to remove.
            await Renneza.Service.Client.ServiceRequestV2.Delete("/V2/RenneZa/His/YbMobilePayment/" + id).RequestAsync();
        }

        /// <summary>
        /// 查询 
        /// </summary>
        public static async Task<RenneZa.His.Models.Db.YbMobilePayment> Get(object id)
        {
            // The id is appended to the route, and the awaited response is read back as one
            // YbMobilePayment with One.
            return (await Renneza.Service.Client.ServiceRequestV2.Get("/V2/RenneZa/His/YbMobilePayment/" + id).RequestAsync()).One<RenneZa.His.Models.Db.YbMobilePayment>();
        }

    }
}
