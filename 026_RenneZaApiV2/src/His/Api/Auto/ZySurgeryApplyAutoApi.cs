/*
 * Sends ZySurgeryApply records to the remote his/ZySurgeryApply endpoint: Insert and Update post
 * or put the whole record as JSON, while Delete and Get pick one record by a hospital code plus a
 * numeric apply number, passed as named arguments instead of in the path.
 */
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ZySurgeryApplyAutoApi
    {
        public async static Task Insert(ZySurgeryApply data)
        {
            await ServiceRequestV2.Post("his/ZySurgeryApply")
                        .Json()
                        .AddDataValues(data)
                        .RequestAsync();
        }
        public async static Task Update(ZySurgeryApply data)
        {
            await ServiceRequestV2.Put("his/ZySurgeryApply")
                        .Json()
                        .AddDataValues(data)
                        .RequestAsync();
        }
        public async static Task Delete(string hospitalCode, long applyNo)
        {
            // Both key parts go as arguments, so Delete targets the base path itself.
            await ServiceRequestV2.Delete("his/ZySurgeryApply")
                        .Arg("hospitalCode", hospitalCode)
                        .Arg("applyNo", applyNo.ToString())
                        .RequestAsync();
        }
        public async static Task<ZySurgeryApply> Get(string hospitalCode, long applyNo)
        {
            // The lookup uses its own /Get sub-path, unlike Delete, and reads one ZySurgeryApply
            // from the response.
            var res = await ServiceRequestV2.Get("his/ZySurgeryApply/Get")
                        .Arg("hospitalCode", hospitalCode)
                        .Arg("applyNo", applyNo.ToString())
                        .RequestAsync();
            var data = res.One<ZySurgeryApply>();
            return data;
        }
    }
}
