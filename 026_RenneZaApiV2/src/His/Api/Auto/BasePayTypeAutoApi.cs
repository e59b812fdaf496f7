/*
 * Wraps the BasePayType remote endpoint in static async calls keyed by hospital code, pay code and
 * type. Insert and Update send the record as JSON, while Delete and Get pass the three key values
 * as request arguments.
 */
using System;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class BasePayTypeAutoApi
    {
        public static async Task Insert(BasePayType data)
        {
            await ServiceRequestV2.Post(ApiUrlName.BasePayType).Json().AddDataValues(data, true).RequestAsync();
        }
        public static async Task Update(BasePayType data)
        {
            await ServiceRequestV2.Put(ApiUrlName.BasePayType).Json().AddDataValues(data, true).RequestAsync();
        }
        public static async Task Delete(String hospitalCode, String payCode, Int64 type)
        {
            // The key goes in arguments rather than the path, with type sent as its decimal text,
            // for example 2 becomes "2".
            await ServiceRequestV2.Delete(ApiUrlName.BasePayType).Arg(DbFields.HospitalCode, hospitalCode).Arg(DbFields.PayCode, payCode).Arg(DbFields.Type, type.ToString()).RequestAsync();
        }
        public static async Task<BasePayType> Get(String hospitalCode, String payCode, Int64 type)
        {
            // Queries the list endpoint with the same three arguments, then takes a single
            // BasePayType from the response's Data entry.
            return (await ServiceRequestV2.Get(ApiUrlName.BasePayTypeList).Arg(DbFields.HospitalCode, hospitalCode).Arg(DbFields.PayCode, payCode).Arg(DbFields.Type, type.ToString()).RequestAsync()).One<BasePayType>(DataModels.Data, true);
        }
    }
}
