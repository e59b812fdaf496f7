/*
 * Wraps the same four operations for YbHospitalUseRec records on the /his/v1/ybHospitalUseRec
 * route. Insert uses POST and Update uses PUT, and both send the whole record as JSON. Delete and
 * Get pick a record by the pair hospitalCode and ylType. That pair goes as two named arguments
 * through Arg, not in the path.
 */
using System;
using RenneZa.Api.V2.His;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class YbHospitalUseRecAutoApi
    {
        public async static Task Insert(RenneZa.His.Models.Db.YbHospitalUseRec data)
        {
            await ServiceRequestV2.Post("/his/v1/ybHospitalUseRec").Json().AddDataValues(data).RequestAsync();
        }
        public async static Task Update(RenneZa.His.Models.Db.YbHospitalUseRec data)
        {
            await ServiceRequestV2.Put("/his/v1/ybHospitalUseRec").Json().AddDataValues(data).RequestAsync();
        }
        public async static Task Delete(string hospitalCode,string ylType)
        {
            // Both key parts are given under the names hospitalCode and ylType, so they must match
            // the parameter names the service expects.
            await ServiceRequestV2.Delete("/his/v1/ybHospitalUseRec").Arg("hospitalCode",hospitalCode)
            .Arg("ylType",ylType).RequestAsync();
        }
        public async static Task<RenneZa.His.Models.Db.YbHospitalUseRec> Get(string hospitalCode,string ylType)
        {
            var result = await ServiceRequestV2.Get("/his/v1/ybHospitalUseRec").Arg("hospitalCode",hospitalCode)
            .Arg("ylType",ylType).RequestAsync();
            // The response is read back as one YbHospitalUseRec through One<T>(), as in the other
            // Get.
            return result.One<RenneZa.His.Models.Db.YbHospitalUseRec>();
        }
    }
}
