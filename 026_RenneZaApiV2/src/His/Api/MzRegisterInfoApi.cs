/*
 * Calls the outpatient register endpoints under the configured base URL to list, save, delete and
 * change status of records. Listing returns the raw response; the posts send JSON and read the
 * reply's data field.
 */
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Pacs.Models;

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// 门诊登记信息表
    /// </summary>
    public class MzRegisterInfoApi: Auto.MzRegisterInfoAutoApi
    {
        /// <summary>
        /// Same setting key as the freeze API; paths are appended directly, so the value needs its
        /// trailing separator.
        /// </summary>
        static readonly string strApiUrl = Setting.GetValue("HisServiceRequestUrl");


        /// <summary>
        /// 初始化患者挂号数据
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="hospCode"></param>
        /// <param name="userId"></param>
        /// <param name="queryKey"></param>
        /// <returns></returns>
        public async static Task<ResponseEntityV2> ListMzRegisterInfo(string startDate, string endDate, string hospCode, string userId, string queryKey,string size,string page)
        {
            return await ServiceRequestV2.Get(strApiUrl + "MzRegisterInfo/ListMzRegisterInfo")
                .Arg("startDate", startDate)
                .Arg("endDate", endDate)
                .Arg("hospCode", hospCode)
                .Arg("userId", userId)
                .Arg("queryKey", queryKey)
                .Arg("size", size)
                .Arg("page", page).RequestAsync();
        }

        public async static Task<RenneZa.His.Models.Db.MzRegisterInfo> Save(RenneZa.His.Models.Db.MzRegisterInfo model)
        {
            // The reply's data field is read back as a register record, so callers get the record
            // as the service returned it.
            return (await ServiceRequestV2.Post(strApiUrl + "MzRegisterInfo/API_Save").Json().AddDataValues(model).RequestAsync()).One<RenneZa.His.Models.Db.MzRegisterInfo>("data");
        }

        public async static Task<string> Delete(RenneZa.His.Models.Db.MzRegisterInfo model)
        {
            return (await ServiceRequestV2.Post(strApiUrl + "MzRegisterInfo/API_Delete").Json().AddDataValues(model).RequestAsync()).One<string>("data");
        }

        /// <summary>
        /// Status goes as a number; the reply's data string is read but dropped, so callers only
        /// await completion.
        /// </summary>
        public async static Task UpdateStatus(string registerId,int status,string hospCode)
        {
            (await ServiceRequestV2.Post(strApiUrl + "MzRegisterInfo/UpdateStatus").Json().Add("registerId",registerId).Add("status", status).Add("hospCode", hospCode).RequestAsync()).One<string>("data");
        }
    }
}
