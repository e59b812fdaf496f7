/*
 * Wraps service calls for puerperal nursing sheets. Each method builds a request on
 * ServiceRequestV2, awaits it, and reads the result it needs from the response. No state is kept
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using Renneza.Service.Client;
using RenneZa.Api.V2.Emr.Api.Auto;

namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// 产妇登记呢（母婴安全）
    /// </summary>
    public class PuerperalNursingSheetApi : PuerperalNursingSheetAutoApi
    {
        public async static Task<List<PuerperalNursingSheet>> List(string hospCode, long patientId)
        {
            var _r = await ServiceRequestV2.Get(60017.t())
            .Arg(5111.t(), hospCode)
            .Arg(5095.t(), patientId.ToString())
            .RequestAsync();
            // The list stored under the response's result key is deserialized into sheet objects.
            return _r.List<PuerperalNursingSheet>(3994.t());
        }

        public async static Task<long> Save(PuerperalNursingSheet data)
        {
            var _resp = await ServiceRequestV2.Post(60101.t())
            .Json()
            .AddDataValues(data, true)
                        .RequestAsync();
            // The sheet's values go out as a JSON body, and a long is read back from the response.
            return _resp.One<long>(3994.t());
        }

        /// <summary>
        /// A true cancle sends a fixed value in the second field, and false sends an empty string.
        /// The response is awaited but its content is ignored.
        /// </summary>
        public async static Task Sign(long id, bool cancle)
        {
            var _resp = await ServiceRequestV2.Post(60185.t())
                        .Json()
            .Add(123834.t(), id)
            .Add(123835.t(), cancle ? 4460.t() : "")
                        .RequestAsync();
        }

    }
}
