/*
 * Fetches the archive directory dictionary entries of one hospital from the EMR service and
 * returns them as a list of DictCaseArchiveDir.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    public class DictCaseArchiveDirApi : DictCaseArchiveDirAutoApi
    {
        public static async Task<List<DictCaseArchiveDir>> List(string hospCode)
        {
            // The hospital code goes into the request path as it is, not as a query argument.
            var apiUri = "emrdict/hospital/" + hospCode;
            var response = await ServiceRequestV2.Get(apiUri).RequestAsync();
            var rs = response.List<DictCaseArchiveDir>();
            return rs;
        }
    }
}
