/*
 * Adds a GET listing of hospital examination items mapped against the standard dictionary to the
 * generated base API class.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models;
using Renneza.Service.Client;


namespace RenneZa.Api.V2.His.Api
{
    public class ThirdIdrsDictCheckMappingApi : RenneZa.Api.V2.His.Api.Auto.ThirdIdrsDictCheckMappingAutoApi
    {
        /// <summary>
        ///   【获取医院检查项目与标准字典范围内的项目对照列表】
        /// </summary>
        /// <param name="hospCode">医院代码</param>
        ///  <param name="isMapping">是否对照的关系</param>
        /// <returns></returns>
        public static async Task<List<dynamic>> List(string hospCode, string isMapping)
        {
            // Both filters go out as query arguments exactly as given; isMapping is a string, not
            // a bool, so callers pass the service's expected text.
            return (await ServiceRequestV2.Get("ThirdIdrsDictCheckMapping/list")
                  .Arg("hospCode", hospCode)
                  .Arg("isMapping", isMapping)
                  .RequestAsync()).Dynamics();
        }
    }
}
