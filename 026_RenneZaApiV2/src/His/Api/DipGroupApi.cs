/*
 * Static wrappers forward DIP group operations for a hospital and registration to remote service
 * endpoints and return typed results. Most methods build a fresh ReqV2 with the endpoint path,
 * switch it to JSON, add their arguments and read the result from the "list" key of the response.
 * GetConfig and GetVersions use the ServiceRequestV2.Get builder with Arg instead. No state is
 * shared between calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model.Dip;

namespace RenneZa.Api.V2.His.Api
{
    public class DipGroupApi
    {
        public static async Task<DipGroupResultModel> Analyze(string hospCode, string registerId)
        {
            var req = new ReqV2();
            req.Api("His/RenneZa.Api.DipGroupApi.Analyze")
                .Json()
                .Add("hospCode", hospCode)
                .Add("registerId", registerId);
            // A single model is read from the "list" key, the same key the list-returning calls
            // use.
            return await req.RequestOne<DipGroupResultModel>("list");
        }

        public static async Task<List<DipGroupResultRecommend>> Recommend(string hospCode, string registerId,
            string diagnosisPrefix = null)
        {
            var req = new ReqV2();
            req.Api("His/RenneZa.Api.DipGroupApi.Recommend")
                .Json()
                .Add("hospCode", hospCode)
                .Add("registerId", registerId);
            // A null or empty prefix adds no "diagnosisPrefix" key at all, so the request then
            // carries only hospital and registration.
            if (!string.IsNullOrEmpty(diagnosisPrefix))
                req.Add("diagnosisPrefix", diagnosisPrefix);
            return await req.RequestList<DipGroupResultRecommend>("list");
        }

        public static async Task<GyDictDipConfig> GetConfig(string hospCode)
        {
            // The hospital code is passed through Arg on the Get builder rather than added to a
            // JSON body.
            return await ServiceRequestV2.Get("His/RenneZa.Api.DipGroupApi.GetConfig")
                .Arg("hospCode", hospCode)
                .RequestOne<GyDictDipConfig>("list");
        }

        public static async Task<GyDictDipConfig> SaveConfig(GyDictDipConfig config)
        {
            var req = new ReqV2();
            req.Api("His/RenneZa.Api.DipGroupApi.SaveConfig")
                .Json()
                .AddDataValues(config);
            return await req.RequestOne<GyDictDipConfig>("list");
        }

        public static async Task<List<string>> GetVersions(string areaCode)
        {
            return await ServiceRequestV2.Get("His/RenneZa.Api.DipGroupApi.GetVersions")
                .Arg("areaCode", areaCode)
                .RequestList<string>("list");
        }

        public static async Task<Paged<object>> GetPatientDipGroupList(Dictionary<string,object> data,int pageSize,int pageIndex)
        {
            var req = new ReqV2();
            req.Api("His/RenneZa.Api.DipGroupApi.GetPatientDipGroupList")
                .Json()
                .Add("pageIndex", pageIndex)
                .Add("pageSize", pageSize)
                .AddDataValues(data);
            // The result comes from ListPageDynamics as a Paged<object>, not from the "list" key,
            // so rows are untyped.
            return await req.ListPageDynamics();
        }

        public static async Task<DipFeeCategoryModel> GetFeeCategory(string hospCode, string registerId)
        {
            var req = new ReqV2();
            req.Api("His/RenneZa.Api.DipGroupApi.GetFeeCategory")
                .Json()
                .Add("hospCode", hospCode)
                .Add("registerId", registerId);
            return await req.RequestOne<DipFeeCategoryModel>("list");
        }
    }
}
