/*
 * Wraps remote calls for DocHistory records in static methods that share no state and can be
 * called in any order. Each method builds a request with ServiceRequestV2, awaits it, and returns
 * when the request completes. Insert and Update send the whole entity as a JSON body to
 * _api.DocHistoryList. Delete and Get pick out one record by patientId, docId and historyId,
 * passed as named arguments.
 */
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Pacs.Models.Db;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{ 
    ///<summary>
    /// 病理报告页面修改历史记录
    ///</summary>
    public class DocHistoryAutoApi
    {
        #region 新增病理报告页面修改历史记录

        /// <summary>
        /// 新增病理报告页面修改历史记录
        /// </summary>
        /// <param name="data">病理报告页面修改历史记录实体类</param>
        public static async Task Insert(DocHistory data)
        {
            // Sends a Post with the entity as a JSON body and reads no response, so the caller
            // only learns that the request finished.
            await ServiceRequestV2.Post(_api.DocHistoryList)
                .Json()
                .AddDataValues(data, true)
                .RequestAsync();
        }

        #endregion
        #region 修改病理报告页面修改历史记录

        /// <summary>
        /// 修改病理报告页面修改历史记录
        /// </summary>
        /// <param name="data">病理报告页面修改历史记录实体类</param>
        public static async Task Update(DocHistory data)
        {
            // Uses the same address and body as Insert and differs only in sending a Put.
            await ServiceRequestV2.Put(_api.DocHistoryList)
                .Json()
                .AddDataValues(data, true)
                .RequestAsync();
        }

        #endregion
        #region 删除病理报告页面修改历史记录

        /// <summary>
        /// 删除病理报告页面修改历史记录
        /// </summary>
        /// <param name="patientId">病人ID</param>
        /// <param name="docId">病理报告ID</param>
        /// <param name="historyId">ID</param>
        public static async Task Delete(long patientId, int docId, long historyId)
        {
            // Sends no body. The three keys are turned into strings, so patientId 12, docId 3 and
            // historyId 7 go out as "12", "3" and "7".
            await ServiceRequestV2.Delete(_api.DocHistoryList)
                .Arg("patientId", patientId.ToString())
                .Arg("docId", docId.ToString())
                .Arg("historyId", historyId.ToString())
                .RequestAsync();
        }

        #endregion
        #region 获取病理报告页面修改历史记录

        /// <summary>
        /// 获取病理报告页面修改历史记录
        /// </summary>
        /// <param name="patientId">病人ID</param>
        /// <param name="docId">病理报告ID</param>
        /// <param name="historyId">ID</param>
        public static async Task<DocHistory> Get(long patientId, int docId, long historyId)
        {
            // Targets _api.DocHistory rather than the list address the other methods use, and
            // One<DocHistory>() reads the response as a single entity.
            return
                (await ServiceRequestV2.Get(_api.DocHistory)
                .Arg("patientId", patientId.ToString())
                .Arg("docId", docId.ToString())
                .Arg("historyId", historyId.ToString())
                .RequestAsync())
                .One<DocHistory>();
        }

        #endregion
    }
}
