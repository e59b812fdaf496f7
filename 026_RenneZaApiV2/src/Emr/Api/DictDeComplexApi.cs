/*
 * Fetches every complex dictionary entry for one hospital and reads the list from the "data" field
 * of the response.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Emr.Models;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    public class DictDeComplexApi : Auto.DictDeComplexAutoApi
    {
        /// <summary>
        /// 获取全部字典
        /// </summary>
        /// <param name="hospCode"></param>
        /// <returns></returns>
        public static async Task<List<DictDeComplex>> List(string hospCode)
        {
            // hospCode is appended to the path as it is. A null value therefore requests
            // "/emr/dict/list/".
            var r = await ServiceRequestV2.Get("/emr/dict/list/" + hospCode).RequestAsync("");
            return r.List<DictDeComplex>("data", true);
        }
    }
}
