/*
 * Fetches the special doctors for one hospital through a remote GET and returns the response as a
 * list of dynamic objects.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    public class EmrUserApi
    {
        #region 配置页面相关
        /// <summary>
        /// 获取特殊医师
        /// </summary>
        /// <param name="hospCode">医院编码</param>
        public async static Task<List<dynamic>> ListQcDoctors(string hospCode)
        {
            // hospCode is appended to the mapped route as-is, with no escaping or separator added
            // in this method.
            var response = await ServiceRequestV2.Get(EmrApiMapping.UserYb.ListQcDoctors + hospCode).RequestAsync();
            return response.Dynamics();
        }
        #endregion
    }
}
