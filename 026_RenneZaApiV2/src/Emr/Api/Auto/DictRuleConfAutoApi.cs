/*
 * Exposes create, update, delete and fetch of DictRuleConf records as static async HTTP calls
 * built with ServiceRequestV2 against BaseUrl. Insert and Update send the whole record as a JSON
 * body, by POST and PUT; Delete and Get name one record by appending its id to BaseUrl as a path
 * segment.
 */
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    /// <summary>
    /// 字典标横转竖规则
    /// </summary>
    public partial class DictRuleConfAutoApi
    {
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns></returns>
        public async static Task Insert(RenneZa.Emr.Models.Db.DictRuleConf data)
        {
            await ServiceRequestV2.Post(BaseUrl).Json().AddDataValues(data).RequestAsync ();
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns></returns>
        public async static Task Update(RenneZa.Emr.Models.Db.DictRuleConf data)
        {
            await ServiceRequestV2.Put(BaseUrl).Json().AddDataValues(data).RequestAsync ();
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        public async static Task Delete(object id)
        {
            // String concatenation turns the id into text, so an id of 42 yields BaseUrl + "/42",
            // and a null id yields BaseUrl with a trailing slash.
            await ServiceRequestV2.Delete(BaseUrl + "/" + id).RequestAsync ();
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        public async static Task<RenneZa.Emr.Models.Db.DictRuleConf> Get(object id)
        {
            ResponseEntityV2 responseEntity = await ServiceRequestV2.Get(BaseUrl + "/" + id).RequestAsync ();
            return responseEntity.One<RenneZa.Emr.Models.Db.DictRuleConf>();
        }
    }
}
