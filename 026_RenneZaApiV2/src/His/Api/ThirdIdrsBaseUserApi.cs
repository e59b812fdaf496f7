/*
 * Wraps two remote service calls for hospital staff basic records on top of the generated base API
 * class: a GET that lists records for one hospital and a JSON POST that saves one record.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    public class ThirdIdrsBaseUserApi : RenneZa.Api.V2.His.Api.Auto.ThirdIdrsBaseUserAutoApi
    {

        /// <summary>
        ///     【获取医院人员基本信息列表】
        /// </summary>
        /// <param name="hospitalCode">医院代码</param>
        /// <returns>获取医院人员基本信息列表</returns>
        public static async Task<List<dynamic>> List(string hospitalCode)
        {
            // The hospital code goes in as the query argument hospitalCode, and the awaited
            // response is turned into dynamic items read by field name.
            return (await ServiceRequestV2.Get("ThirdIdrsBaseUser/list")
                   .Arg("hospitalCode", hospitalCode).RequestAsync()).Dynamics();
        }


        /// <summary>
        ///  【保存更新_医院人员基本信息表】
        /// </summary>
        /// <param name="data">医院人员基本信息表</param>
        /// <returns>保存更新_医院人员基本信息表</returns>
        public static async Task Save(ThirdIdrsBaseUser data)
        {
            // The record's fields are added as JSON body values; the response is awaited but not
            // returned.
            await ServiceRequestV2.Post("ThirdIdrsBaseUser")
                 .Json()
                 .AddDataValues(data)
                 .RequestAsync();
        }
    }
}
