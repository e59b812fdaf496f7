/*
 * Extends the inherited API with an async lookup that fetches a single DictRuleConf by hospital
 * code and type through one service GET request.
 */
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.Emr.Api.Auto;
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    public class DictRuleConfApi : DictRuleConfAutoApi
    {
        public static async Task<DictRuleConf> FindByType(string hospCode, string type)
        {
            // Both arguments filter the same request, and One reads the reply as one entity.
            var entity = (await ServiceRequestV2.Get(DictRuleConfMeta.META).Arg(DictRuleConfMeta.HOSP_CODE, hospCode)
                    .Arg(DictRuleConfMeta.TYPE, type)
                    .RequestAsync("")).One<DictRuleConf>();
                    return entity;
        }
    }
}
