/*
 * Queries and saves temperature measurement times for an organisation. List sends the organisation
 * code as the "hospCode" argument and returns the rows from "listData". Save posts the whole list
 * in one JSON request, wrapped under the same "listData" key that the list response uses.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Common;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// 体温测量时间
    /// </summary>
    public class DictTemperatureTestTimeApi: DictTemperatureTestTimeAutoApi
    {
        #region 查询体温测量时间

        /// <summary>
        /// 查询体温测量时间
        /// </summary>
        /// <param name="hospCode">机构 机构编码,字典:顶级机构编码</param>
        /// <returns>返回体温测量时间集合的 Task</returns>
        public async static Task<List<DictTemperatureTestTime>> List(string hospCode)
        {
            // Per the parameter doc, hospCode is the top-level organisation code.
            ResponseEntityV2 result = await ServiceRequestV2.Get(542297389198L.ToService())
                .Arg("hospCode", hospCode).RequestAsync("");
            return result.List<DictTemperatureTestTime>("listData");
        }

        #endregion

        #region 保存体温测量时间

        /// <summary>
        /// 保存体温测量时间
        /// </summary>
        /// <returns>返回的 Task</returns>
        public async static Task Save(List<DictTemperatureTestTime> times)
        {
            // Wraps the list in a dictionary with one entry, so three times are sent as
            // {"listData": [t1, t2, t3]}. No hospCode is sent with them.
            await ServiceRequestV2.Post(542480702406L.ToService()).Json()
                .AddDataValues(new Dictionary<string, object>() { { "listData", times } }).RequestAsync("");
        }

        #endregion
    }
}
