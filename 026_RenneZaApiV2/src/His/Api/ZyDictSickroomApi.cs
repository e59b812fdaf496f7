/*
 * Adds a sickroom list lookup on top of the generated sickroom API.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Models.Db;
namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// 病房字典API
    /// </summary>
    public class ZyDictSickroomApi : ZyDictSickroomAutoApi
    {

        /// <summary>
        /// 返回病房列表
        /// </summary>
        /// <param name="hospCode">医院代码</param>
        public static async Task<List<ZyDictSickroom>> List(string hospCode)
        {
            // The hospital code is appended to the path rather than sent as an argument, so code
            // H01 requests /His/api/ZyDictSickroom/List/H01.
            var rep = await Renneza.Service.Client.ServiceRequestV2.Get("/His/api/ZyDictSickroom/List/" + hospCode)
                .RequestAsync();
            return rep.List<ZyDictSickroom>();
        }
        
    }
 
}
