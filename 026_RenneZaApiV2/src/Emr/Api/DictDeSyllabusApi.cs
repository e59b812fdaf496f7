/*
 * Updates one DictDeSyllabus record by sending a JSON PUT. It also lists records for an
 * organisation code by appending that code to the service target. The two methods share no state.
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
    public class DictDeSyllabusApi: DictDeSyllabusAutoApi
    {
        public async static Task Update(long id, IDictionary<string, object> postData)
        {
            // Writes the id into the caller's own dictionary, which replaces any existing "id"
            // key, and the caller can still see that change after the call.
            postData["id"] = id;
            // 更新数据
            await ServiceRequestV2.Put(542106999462L.ToService()).Json().AddDataValues(postData).RequestAsync("");
        }

        public async static Task<List<DictDeSyllabus>> List(string hospCode)
        {
            // The code is appended by string concatenation rather than sent as a named argument,
            // so a code such as "H01" becomes a suffix of the request target.
            ResponseEntityV2 result = await ServiceRequestV2.Get(541313312196L.ToService() + hospCode).RequestAsync("");

            return result.List<DictDeSyllabus>("listData");
        }
    }
}
