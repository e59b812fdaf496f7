/*
 * Fetches electronic health code data through the service client: FindGzHealthCodeById looks a
 * person up by id number and keeps each answer in a shared static map, FindGzHealthCodeCaseKey
 * asks for the case key tied to the current hospital, and HealthCodeVerify fills a verify request
 * from session state and hands it to GzHealthCodeUtils. The two lookups catch exceptions and
 * return their starting value, null or an empty string, instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.Common.Util;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Api.GzHealthCode
{
    public class HealthCodeUtil
    {
        public static Dictionary<string, object> IdNoHealthCodeMap = new Dictionary<string, object>();
        public static async Task<Response.HealthCodeVerifyResponse> FindGzHealthCodeById(string idNo)
        {
            Response.HealthCodeVerifyResponse healthCodeVerify = null;
            try
            {
                // A null or blank id returns null without sending a request and without touching
                // the cache.
                if (string.IsNullOrWhiteSpace(idNo))
                {
                    return healthCodeVerify;
                }
                if (!IdNoHealthCodeMap.ContainsKey(idNo))
                {
                    // The answer, null included, is stored only after the await completes, so a
                    // request that throws leaves no entry and the next call for that id tries
                    // again.
                    healthCodeVerify =
                                    await ServiceRequestV2.Post("GzHealthCodeController/FindGzHealthCodeById").Add("idNo", idNo)
                                        .RequestOne<Response.HealthCodeVerifyResponse>("退请求异常");
                    IdNoHealthCodeMap[idNo] = healthCodeVerify;
                }
                else
                {
                    healthCodeVerify = (Response.HealthCodeVerifyResponse)IdNoHealthCodeMap[idNo];
                }
            }
            catch (Exception ex)
            {

            }
            return healthCodeVerify;
        }
        
        /// <summary>
        ///     根据粤康码id，找到当前医院的CaseKey
        /// </summary>
        /// <param name="gzHealthCodeId">粤康码id</param>
        /// <param name="busType">业务类型</param>
        /// <returns></returns>
        public static async Task<string> FindGzHealthCodeCaseKey(string gzHealthCodeId, string busType)
        {
            // Stays at this initial empty value when the request throws; the exception message is
            // written to the console.
            string caseKey = "";
            try
            {
                caseKey =
                    await ServiceRequestV2.Post("GzHealthCodeController/FindGzHealthCodeCaseKey")
                        .Add("hospitalCode", His.Common.His.his.HospitalCode)
                        .Add("gzHealthCodeId", gzHealthCodeId)
                        .Add("busType", busType)
                        .RequestOne<string>("退请求异常");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return caseKey;
        }

        /// <summary>
        ///     //更新码状态为已核验
        /// </summary>
        /// <param name="optType">操作类型，参照枚举</param>
        public static async Task<Response.HealthCodeVerifyResponse> HealthCodeVerify(string optType)
        {
            var request = new Request.HealthCodeVerifyRequest();
            // Operator id, name and department are read from the shared session object at call
            // time.
            request.OptUserId = His.Common.His.his.UserId.ToString();
            request.OptUserName = His.Common.His.his.UserName;
            request.DeptCode = His.Common.His.his.DepartmentId;
            request.OptType = optType;
            List<string> localIpAddresses = NetworkUtil.LocalIPAddress(HisConfiguration.GetConfig(CacheConstant.LocalIpAddress, ""));
            // Only the first address is sent; an empty list throws here, and nothing in this
            // method catches it.
            request.IpAddress = localIpAddresses[0];
            return await GzHealthCodeUtils.HealthCodeVerify(request);
        }
    }
}
