/*
 * Wraps remote calls for DocHistoryContent records with the same request pattern as the DocHistory
 * calls. Insert and Update send the entity as JSON to _api.DocHistoryContentList. Delete and Get
 * instead address one record by appending its id to _api.DocHistoryContentListById.
 */
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Pacs.Models.Db;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{ 
    ///<summary>
    /// 病理报告页面修改历史记录内容
    ///</summary>
    public class DocHistoryContentAutoApi
    {
        #region 新增病理报告页面修改历史记录内容

        /// <summary>
        /// 新增病理报告页面修改历史记录内容
        /// </summary>
        /// <param name="data">病理报告页面修改历史记录内容实体类</param>
        public static async Task Insert(DocHistoryContent data)
        {
            // Sends a Post with the entity as a JSON body and reads nothing back.
            await ServiceRequestV2.Post(_api.DocHistoryContentList)
                .Json()
                .AddDataValues(data, true)
                .RequestAsync();
        }

        #endregion
        #region 修改病理报告页面修改历史记录内容

        /// <summary>
        /// 修改病理报告页面修改历史记录内容
        /// </summary>
        /// <param name="data">病理报告页面修改历史记录内容实体类</param>
        public static async Task Update(DocHistoryContent data)
        {
            // Uses the same address and body as Insert but sends a Put.
            await ServiceRequestV2.Put(_api.DocHistoryContentList)
                .Json()
                .AddDataValues(data, true)
                .RequestAsync();
        }

        #endregion
        #region 删除病理报告页面修改历史记录内容

        /// <summary>
        /// 删除病理报告页面修改历史记录内容
        /// </summary>
        /// <param name="id">病理报告页面修改历史记录内容ID</param>
        public static async Task Delete(object id)
        {
            // id is an object joined to the address by string concatenation, so its text is
            // appended: id 42 gives an address ending in "42", and a null id appends nothing.
            await ServiceRequestV2.Delete(_api.DocHistoryContentListById + id)
                .RequestAsync();
        }

        #endregion
        #region 获取病理报告页面修改历史记录内容

        /// <summary>
        /// 获取病理报告页面修改历史记录内容
        /// </summary>
        /// <param name="id">病理报告页面修改历史记录内容ID</param>
        public static async Task<DocHistoryContent> Get(object id)
        {
            // Builds the address the same way as Delete, then reads the response as one
            // DocHistoryContent.
            return
                (await ServiceRequestV2.Get(_api.DocHistoryContentListById + id)
                .RequestAsync())
                .One<DocHistoryContent>();
        }

        #endregion
    }
}
