/*
 * Reads and updates the case header and footer dictionary at one service path: List sends a GET
 * with query arguments, and Edit sends a PUT with a JSON body.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    public class DictCaseHeaderFooterApi : DictCaseHeaderFooterAutoApi
    {
        public static async Task<List<DictCaseHeaderFooter>> List(string hospCode, string type = null)
        {
            string apiUri = "emr/emrsys/casedict/v2/headerfooter";
            // Type defaults to null, so callers may pass only the hospital code.
            var response = await ServiceRequestV2.Get(apiUri).Arg("hospCode", hospCode).Arg("type", type).RequestAsync();
            var rs = response.List<DictCaseHeaderFooter>();
            return rs;
        }

        public static async Task Edit(Dictionary<string, object> data)
        {
            var apiUri = "emr/emrsys/casedict/v2/headerfooter";
            // The given keys and values become the JSON body, and Edit returns nothing from the
            // response.
            var response = await ServiceRequestV2.Put(apiUri).Json().AddDataValues(data).RequestAsync();
        }
    }
}
