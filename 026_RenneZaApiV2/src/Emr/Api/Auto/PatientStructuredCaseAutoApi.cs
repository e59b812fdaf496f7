/*
 * The same four static async calls as the nursing-record wrapper are made here for
 * PatientStructuredCase records, using the address in Emr_PatientStructuredCase.RequestHost.
 * Writes use POST or PUT with a JSON body built by AddDataValues. Removal and lookup use DELETE or
 * GET on the address with the id added to its end.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Common;
namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class PatientStructuredCaseAutoApi
    {
        public static async Task Insert(RenneZa.Emr.Models.Db.PatientStructuredCase data)
        {
            var resp = await ServiceRequestV2.Post(RenneZa.Api.V2.Emr.Api.Emr_PatientStructuredCase.RequestHost).Json().
            AddDataValues(data, true, false).
            RequestAsync();
        }
        public static async Task Update(RenneZa.Emr.Models.Db.PatientStructuredCase data)
        {
            // PUT goes to the bare RequestHost, the same address Insert posts to, and only the
            // HTTP verb tells the two apart.
            var resp = await ServiceRequestV2.Put(RenneZa.Api.V2.Emr.Api.Emr_PatientStructuredCase.RequestHost).Json().AddDataValues(data, true, false).RequestAsync();
        }
        public static async Task Delete(object id)
        {
            // id?.ToString() lets a null id through as an empty suffix, so the DELETE is sent to
            // RequestHost itself.
            var resp = await ServiceRequestV2.Delete(RenneZa.Api.V2.Emr.Api.Emr_PatientStructuredCase.RequestHost + id?.ToString()).RequestAsync();
        }

        public static async Task<RenneZa.Emr.Models.Db.PatientStructuredCase> Get(object id)
        {
            var resp = await ServiceRequestV2.Get(RenneZa.Api.V2.Emr.Api.Emr_PatientStructuredCase.RequestHost + id?.ToString()).RequestAsync();
            // One reads a single PatientStructuredCase from the response, with "id" passed as its
            // key.
            return resp.One<RenneZa.Emr.Models.Db.PatientStructuredCase>("id");
        }
    }
}
