/*
 * Fetches all report types with a single parameterless GET and reads the list from the response's
 * Json_Page_Records field.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Common.Api.Auto;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.Common.Api
{
    public class BaseReportTypeApi : BaseReportTypeAutoApi
    {

        public static async Task<List<BaseReportType>> List()
        {

            return (await
                    ServiceRequestV2.Get(Text.BaseReportType_List)
                    .RequestAsync())
                    .List<BaseReportType>(Text.Json_Page_Records)
                ;

        }


    }
}
