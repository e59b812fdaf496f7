/*
 * Fetches one page of outpatient rabies vaccination records from the service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
        
namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    ///     门诊狂犬病疫苗
    /// </summary> 
    public class MzRabiesVaccinationApi : Auto.MzRabiesVaccinationAutoApi
    {
        public static async Task<Paged<object>> ListByPage(Dictionary<string,object> queryData,int size,int page)
        {
            // Filter entries are added first, then size and page; the reply is read as a page of
            // untyped objects.
            return await new ReqV2().Api("MzRabiesVaccination/ListByPage").Json().AddDataValues(queryData).Add("size", size).Add("page", page).ListPageDynamics();
        }
    }
}
