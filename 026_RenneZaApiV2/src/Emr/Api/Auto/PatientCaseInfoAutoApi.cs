/*
 * Wraps the same four remote operations for PatientCaseInfo records: each method builds one
 * ServiceRequestV2 call on BaseUrl and awaits it, with no state shared between calls. Writes carry
 * the record as JSON, while reads and deletes address a single record by its id in the path.
 */
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    /// <summary>
    /// 病案首页信息表
    /// </summary>
    public partial class PatientCaseInfoAutoApi
    {
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns></returns>
        public async static Task Insert(RenneZa.Emr.Models.Db.PatientCaseInfo data)
        {
            await ServiceRequestV2.Post(BaseUrl).Json().AddDataValues(data).RequestAsync ();
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns></returns>
        public async static Task Update(RenneZa.Emr.Models.Db.PatientCaseInfo data)
        {
            // Update differs from Insert only in using PUT instead of POST; the body and the
            // address are the same.
            await ServiceRequestV2.Put(BaseUrl).Json().AddDataValues(data).RequestAsync ();
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        public async static Task Delete(object id)
        {
            await ServiceRequestV2.Delete(BaseUrl + "/" + id).RequestAsync ();
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        public async static Task<RenneZa.Emr.Models.Db.PatientCaseInfo> Get(object id)
        {
            ResponseEntityV2 responseEntity = await ServiceRequestV2.Get(BaseUrl + "/" + id).RequestAsync ();
            // One converts the reply into a single PatientCaseInfo, which is returned to the
            // caller.
            return responseEntity.One<RenneZa.Emr.Models.Db.PatientCaseInfo>();
        }
    }
}
