/*
 * Exposes the DipPatient endpoint of the remote service as four static async calls that have no
 * shared state or call order. Create and update send the serialized entity to the collection path,
 * and delete and lookup address one record by adding the id to it.
 */
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.His.Models;
using Renneza.Service.Client;

/// <summary>
/// Dip归组后修正列表
/// </summary>
namespace RenneZa.Api.V2.His.Api.Auto
{
    /// <summary>
    /// Dip归组后修正列表
    /// </summary>
    public class DipPatientAutoApi
    {
        /// <summary>
        /// 插入Dip归组后修正列表
        /// </summary>
        public static async Task Insert(RenneZa.His.Models.Db.DipPatient data)
        {
            // This path has no "par" segment, unlike the report type calls. POST here and PUT in
            // Update carry the same JSON body.
            await ServiceRequestV2.Post("/api/v2/his/DipPatient").Json()
                .AddDataValues(data, true, false).RequestAsync("", true, 1);

        }

        /// <summary>
        /// 更新Dip归组后修正列表
        /// </summary>
        public static async Task Update(RenneZa.His.Models.Db.DipPatient data)
        {
            // The URL carries no id, so the PUT request's only content besides its path is the
            // entity body.
            await ServiceRequestV2.Put("/api/v2/his/DipPatient").Json()
                .AddDataValues(data, true, false).RequestAsync("", true, 1);

        }

        /// <summary>
        /// 删除Dip归组后修正列表
        /// </summary>
        public static async Task Delete(object id)
        {
            // The id is added with ToString. For an id of "A12" the path becomes
            // ".../DipPatient/A12". A null id leaves only the trailing slash.
            await ServiceRequestV2.Delete("/api/v2/his/DipPatient/" + id?.ToString()).RequestAsync("", true, 1);

        }

        /// <summary>
        /// 查询Dip归组后修正列表
        /// </summary>
        public static async Task<RenneZa.His.Models.Db.DipPatient> Get(object id)
        {
            // The same request arguments are used as in the other three calls. The only
            // differences are the GET verb and the id suffix.
            var result = await ServiceRequestV2.Get("/api/v2/his/DipPatient/" + id?.ToString()).RequestAsync("", true, 1);
            // The returned record is taken from the response's "data" entry and typed as
            // DipPatient.
            return result.One<RenneZa.His.Models.Db.DipPatient>("data", true);
        }
    }
}
