/*
 * Mirrors the BaseDjlx wrapper for BaseFinancialCategory records at
 * His/Api/Db/BaseFinancialCategoryApi. Insert sends a POST and Update sends a PUT, both with the
 * record's values in a JSON body.
 */
using System;
using System.Threading.Tasks;
namespace RenneZa.Api.V2.His.Api.Auto
{
    public class BaseFinancialCategoryAutoApi
    {
        public static async Task Insert(RenneZa.His.Models.Db.BaseFinancialCategory data)
        {
            await global::Renneza.Service.Client.ServiceRequestV2.Post("His/Api/Db/BaseFinancialCategoryApi").Json().AddDataValues(data).RequestAsync();
        }

        public static async Task Update(RenneZa.His.Models.Db.BaseFinancialCategory data)
        {
            await global::Renneza.Service.Client.ServiceRequestV2.Put("His/Api/Db/BaseFinancialCategoryApi").Json().AddDataValues(data).RequestAsync();
        }

        public static async Task Delete(object id)
        {
            // Delete sends no body, so the id carried in the path is the only thing that selects
            // the record.
            await global::Renneza.Service.Client.ServiceRequestV2.Delete("His/Api/Db/BaseFinancialCategoryApi/" + id ).RequestAsync();
        }

        public static async Task<RenneZa.His.Models.Db.BaseFinancialCategory> Get(object id)
        {
            // The record is read from the response's "data" member and converted to
            // BaseFinancialCategory by One.
            return (await global::Renneza.Service.Client.ServiceRequestV2.Get("His/Api/Db/BaseFinancialCategoryApi/" + id).RequestAsync()).One<RenneZa.His.Models.Db.BaseFinancialCategory>("data", true);
        }


    }
}
