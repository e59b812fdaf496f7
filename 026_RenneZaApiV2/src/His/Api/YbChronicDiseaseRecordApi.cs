/*
 * Wraps two remote calls for chronic disease records. One is a paged list that maps rows to
 * YbChronicDiseaseRecord. The other is a delete that posts the whole record as JSON.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.Api.V2.His.Api
{
    public class YbChronicDiseaseRecordApi : YbChronicDiseaseRecordAutoApi
    {
        public async static Task<Paged<YbChronicDiseaseRecord>> List(Dictionary<string, object> queryData,
      int size,
      int page
      )
        {
            var req = new ReqV2();
            req.Api("YbChronicDiseaseRecord/List").Json().AddDataValues(queryData).Add("size", size).Add("page", page);
            // Unlike the dynamic lists elsewhere, ListPage turns each row into the typed model.
            var paged = await req.ListPage<YbChronicDiseaseRecord>();

            return paged;
        }

        public async static Task Delete(YbChronicDiseaseRecord data)
        {

            // The record's fields go in a POST body rather than an id in the path.
            await ServiceRequestV2.Post("YbChronicDiseaseRecord/Delete").Json().AddDataValues(data)
            .RequestAsync("");
        }


    }
}
