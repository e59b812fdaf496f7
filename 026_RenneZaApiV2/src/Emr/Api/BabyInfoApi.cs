/*
 * Wraps remote service calls for a patient's baby records. Each static method builds a
 * ServiceRequestV2 request for a named endpoint, attaches ids as string arguments or a record as
 * JSON data values, and awaits it. Only the two list methods unpack the response; no state is kept
 * between calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    public class BabyInfoApi : BabyInfoAutoApi
    {
        public async static Task<List<BabyInfo>> List(long patientId)
        {
            var ret = await Renneza.Service.Client.ServiceRequestV2.Get("多胎孩子列表")
                .Arg("patientId", patientId.ToString())
                .RequestAsync();

            // The typed list is read from the response's "babyInfos" entry.
            return ret.List<BabyInfo>("babyInfos", true);
        }

        public async static Task Delete(long patientId, int babyId)
        {
            // The response is awaited but not inspected.
            var ret = await Renneza.Service.Client.ServiceRequestV2.Delete("多胎孩子删除")
                 .Arg("patientId", patientId.ToString())
                .Arg("babyId", babyId.ToString())
                .RequestAsync();
        }

        public async static Task Save(BabyInfo data)
        {
            var ret = await Renneza.Service.Client.ServiceRequestV2.Post("多胎孩子保存")
                .Json()
                .AddDataValues(data)
                .RequestAsync();
        }

        public async static Task<List<dynamic>> ListBaby(string hospCode, string registerId)
        {
            var ret = await Renneza.Service.Client.ServiceRequestV2.Get("获取住院孩子信息列表")
                .Arg("_hcode", hospCode)
                .Arg("registerId", registerId)
                .RequestAsync();

            // Returns untyped entries rather than BabyInfo objects.
            return ret.Dynamics();
        }
    }
}
