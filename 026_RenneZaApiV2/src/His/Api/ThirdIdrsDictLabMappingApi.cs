/*
 * Adds two typed GET queries on hospital laboratory items to the generated base API class. Unlike
 * the neighbouring wrappers that return dynamic items, both map the response into
 * ThirdIdrsDictLabMapping objects, and both send only the hospital code.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    public class ThirdIdrsDictLabMappingApi : RenneZa.Api.V2.His.Api.Auto.ThirdIdrsDictLabMappingAutoApi
    {
        /// <summary>
        /// 【获取医院检验项目集合】
        /// </summary>
        /// <param name="hospCode">医院代码</param>
        /// <returns>获取医院检验项目集合</returns>
        public static async Task<List<ThirdIdrsDictLabMapping>> List(string hospCode)
        {
            // Reads the array under the response key list and maps each entry to
            // ThirdIdrsDictLabMapping.
            return (await ServiceRequestV2.Get("ThirdIdrsDictLabMapping/list")
                  .Arg("hospCode", hospCode)
                  .RequestAsync()).List<ThirdIdrsDictLabMapping>("list");
        }

        /// <summary>
        ///【获取医院检验项目与标准范围对照列表】
        /// </summary>
        /// <param name="hospCode">医院代码</param>
        /// <returns>获取医院检验项目与标准范围对照列表</returns>
        public static async Task<List<ThirdIdrsDictLabMapping>> ListMapping(string hospCode)
        {
            // Same request shape and list key as List, but calls the listMapping endpoint for
            // items mapped to the standard range.
            return (await ServiceRequestV2.Get("ThirdIdrsDictLabMapping/listMapping")
                  .Arg("hospCode", hospCode)
                  .RequestAsync()).List<ThirdIdrsDictLabMapping>("list");
        }

    }
}
