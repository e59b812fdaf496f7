/*
 * Fetches the case-check list for one hospital with a GET request and maps each returned row to a
 * QcCaseCheckModel.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using Renneza.Service.Client;
using RenneZa.Api.V2.Emr.Api.Auto;
using Renneza.Service.Client.Data;

namespace RenneZa.Api.V2.Emr.Api
{
    public class QcCaseCheckApi : QcCaseCheckAutoApi
    {
        /// <summary>
        /// 获取校验列表
        /// </summary>
        /// <param name="hospCode"></param>
        /// <returns></returns>
        public async static Task<List<QcCaseCheckModel>> List(string hospCode)
        {
            var _resp = await ServiceRequestV2.Get(60204.t())
                .Arg(5111.t(), hospCode)
                .RequestAsync();


            // Rows arrive as dictionaries. ParseCameCaseList is passed '_' as the separator when
            // mapping their keys onto the model. An absent list is passed through without a null
            // check.
            return DbDataConvert.ParseCameCaseList<QcCaseCheckModel>(_resp.List<Dictionary<string, object>>(3994.t()), '_');
        }
    }
}
