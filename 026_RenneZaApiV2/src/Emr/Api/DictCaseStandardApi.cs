/*
 * Fetches standard case dictionary entries from the EMR service as a list of DictCaseStandard,
 * sending hospCode and pid as query arguments.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    public class DictCaseStandardApi : DictCaseStandardAutoApi
    {
        public static async Task<List<DictCaseStandard>> List(string hospCode = null, long? pid = null)
        {
            var apiUri = "emr/emrsys/casedict/v2/standard/case";
            // The null-conditional call keeps a missing pid null instead of turning it into text.
            var response = await ServiceRequestV2.Get(apiUri).Arg("hospCode", hospCode).Arg("pid", pid?.ToString()).RequestAsync();
            var rs = response.List<DictCaseStandard>();
            return rs;
        }
    }
}
