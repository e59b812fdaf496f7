/*
 * Wraps two calls to the register freeze endpoints under the configured base URL: a paged GET
 * listing that returns the raw response, and a POST that freezes one register entry and returns
 * the reply's data string.
 */
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Pacs.Models;

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// 门诊登记冻结表
    /// </summary>
    public class MzRegisterFreezeApi
    {
        /// <summary>
        /// Read once when the type is first used; endpoint paths are appended without a separator,
        /// so the setting must end with one.
        /// </summary>
        static readonly string strApiUrl = Setting.GetValue("HisServiceRequestUrl");

        /// <summary>
        /// 患者挂号数据
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="hospCode"></param>
        /// <param name="userId"></param>
        /// <param name="queryKey"></param>
        /// <param name="size"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public async static Task<ResponseEntityV2> ListMzRegisterFreezeInfo(string startDate, string endDate, string hospCode, string userId, string queryKey,string size,string page)
        {
            // All filters, including size and page, are sent as query strings exactly as given;
            // the caller reads data from the returned entity.
            return await ServiceRequestV2.Get(strApiUrl + "MzRegisterFreeze/ListMzRegisterFreezeInfo")
                .Arg("startDate", startDate)
                .Arg("endDate", endDate)
                .Arg("hospCode", hospCode)
                .Arg("userId", userId)
                .Arg("queryKey", queryKey)
                .Arg("size", size)
                .Arg("page", page).RequestAsync();
        }

        /// <summary>
        /// 冻结
        /// </summary>
        /// <param name="registerId">挂号ID</param>
        /// <returns></returns>
        public async static Task<string> UpdateStatus(string registerId)
        {
            string strMessage = (await ServiceRequestV2.Post(strApiUrl + "MzRegisterFreeze/UpdateStatus").Json()
          .Arg("registerId", registerId).RequestAsync()).One<string>("data");

            return strMessage;
        }
    }
}
