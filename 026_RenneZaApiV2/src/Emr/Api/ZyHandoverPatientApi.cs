/*
 * Loads and saves handover patient records. List queries by a record id and maps underscore-keyed
 * rows onto ZyHandoverPatientModel. Save posts a ZyHandoverPatient as JSON and returns a string
 * read from the response.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using Renneza.Service.Client;
using RenneZa.Api.V2.Emr.Api.Auto;
using Renneza.Service.Client.Data;

namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// 交接班记录
    /// </summary>
    public class ZyHandoverPatientApi : ZyHandoverPatientAutoApi
    {
        public async static Task<List<ZyHandoverPatientModel>> List(string recId)
        {
            var _resp = await ServiceRequestV2.Get(60383.t())
            .Arg(60520.t(), recId)
            .RequestAsync();
            var _data = _resp.List<Dictionary<string,object>>(3994.t());
            // A missing result list yields null instead of an empty list, so callers must check
            // for null before iterating.
            return _data == null ? null : DbDataConvert.ParseCameCaseList<ZyHandoverPatientModel>(_data, '_');
        }

        public async static Task<string> Save(ZyHandoverPatient data)
        {
            var _resp = await ServiceRequestV2.Post(60473.t())
            .Json()
            .AddDataValues(data, true)
                        .RequestAsync();
            // The result is read as a string here, whereas the nursing sheet Save reads a long.
            return _resp.One<string>(3994.t());
        }


    }
}
