/*
 * Static async wrappers send create, update, delete and fetch HTTP requests for
 * PatientNursingRecConf records to Emr_PatientNursingRecConf.RequestHost through ServiceRequestV2.
 * Insert and Update send the record as a JSON body, while Delete and Get add the id to the end of
 * the address. The methods share no state, so they can be called in any order.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Common;
namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class PatientNursingRecConfAutoApi
    {
        public static async Task Insert(RenneZa.Emr.Models.Db.PatientNursingRecConf data)
        {
            var resp = await ServiceRequestV2.Post(RenneZa.Api.V2.Emr.Api.Emr_PatientNursingRecConf.RequestHost).Json().
            AddDataValues(data, true, false).
            RequestAsync();
        }
        public static async Task Update(RenneZa.Emr.Models.Db.PatientNursingRecConf data)
        {
            // Unlike Delete and Get, nothing is added to the address here, so the record is
            // identified only by what AddDataValues puts in the body.
            var resp = await ServiceRequestV2.Put(RenneZa.Api.V2.Emr.Api.Emr_PatientNursingRecConf.RequestHost).Json().AddDataValues(data, true, false).RequestAsync();
        }
        public static async Task Delete(object id)
        {
            // The id is joined to RequestHost with no separator added, and a null id adds nothing,
            // so the request then goes to RequestHost itself.
            var resp = await ServiceRequestV2.Delete(RenneZa.Api.V2.Emr.Api.Emr_PatientNursingRecConf.RequestHost + id?.ToString()).RequestAsync();
        }

        public static async Task<RenneZa.Emr.Models.Db.PatientNursingRecConf> Get(object id)
        {
            var resp = await ServiceRequestV2.Get(RenneZa.Api.V2.Emr.Api.Emr_PatientNursingRecConf.RequestHost + id?.ToString()).RequestAsync();
            // The response is turned into one PatientNursingRecConf by One, which is passed the
            // key "id".
            return resp.One<RenneZa.Emr.Models.Db.PatientNursingRecConf>("id");
        }
    }
}
