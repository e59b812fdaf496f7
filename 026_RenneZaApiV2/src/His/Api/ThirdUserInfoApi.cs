/*
 * Fetches one partner-hospital user record from the remote service, identified by hospital code
 * and doctor id.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.Api.V2.His.Api
{
    public class ThirdUserInfoApi : ThirdUserInfoAutoApi
    {
       // 取得合作医院用户信息.
        public static async Task<dynamic> GetInfo(string hospCode, long doctorId)
        {
            // Both values go as query arguments rather than path segments, with the long id turned
            // into text first, and One() keeps a single result.
            var data = (await ServiceRequestV2.Get("ThirdUserInfo/GetInfo").Arg("hospCode", hospCode).Arg("doctorId", doctorId.ToString()).RequestAsync("")).One();
            return data;
        }
    }
}
