/*
 * Wraps the syllabus endpoints under ApiRoot: List fetches entries for the hospital in
 * DocSysParam.HospitalCode, and Update sends a caller-built field dictionary as a JSON PUT.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Common;
using RenneZa.DocView.Models;
using Renneza.Service.Client;

namespace RenneZa.DocView.Api
{
    public class DictDeSyllabusApi : Auto.DictDeSyllabusAutoApi, IDictDeSyllabusApi
    {
        public DictDeSyllabusApi(string parentModule, string apiRoot) : base(parentModule, apiRoot)
        {
        }

        public async Task<List<DictDeSyllabus>> List()
        {
            var r = await ServiceRequestV2.Get($"{this.ApiRoot}/List/{DocSysParam.HospitalCode}").RequestAsync("");
            return r.List<DictDeSyllabus>();
        }

        public async Task Update(long id,IDictionary<string,object> postData)
        {
            // Writes the id into the caller's own dictionary, replacing any existing "id" entry,
            // and the caller still sees that change after the call.
            postData["id"] = id;
            await ServiceRequestV2.Put($"{this.ApiRoot}/DeSyllabus")
                .Json()
                .AddDataValues(postData)
                .RequestAsync("");
        }
    }
}
