/*
 * Fetches the whole DictDeMacro list with one GET request that carries no arguments, sent to the
 * target that ToService yields for the numeric code.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Common;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    public class DictDeMacroApi: DictDeMacroAutoApi
    {
        public async static Task<List<DictDeMacro>> List()
        {
            ResponseEntityV2 result = await ServiceRequestV2.Get(540000008337L.ToService()).RequestAsync("");

            // Only the "listData" field of the response is read into DictDeMacro rows.
            return result.List<DictDeMacro>("listData");
        }
    }
}
