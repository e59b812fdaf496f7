using System; using Renneza.Service.Client; using RenneZa.DocView.Models;using System.Threading.Tasks;

namespace RenneZa.DocView.Api.Auto
{
    /// <summary>
    /// DocHistory API
    /// </summary>
    public class DocHistoryAutoApi : DocViewApiBase
    {
        /// <summary>
        /// 初始化一个API类的实例
        /// </summary>
        /// <param name="parentModule">父模块</param>
        /// <param name="apiRoot">接口根目录</param>
        public DocHistoryAutoApi(string parentModule, string apiRoot) : base(parentModule, apiRoot)
        {
        }

        /// <summary>
        /// 文档历史增加
        /// </summary>
        /// <param name="data">文档历史</param>
        /// <returns>任务</returns>
        public async Task Insert(DocHistory data)
        {
            // The whole history record is sent as the JSON body, and nothing about it goes into
            // the route.
            await ServiceRequestV2.Post(ApiRoot + "/DocHistory/").Json().AddDataValues(data).RequestAsync();
        }

        /// <summary>
        /// 文档历史编辑
        /// </summary>
        /// <param name="data">文档历史</param>
        /// <returns>任务</returns>
        public async Task Update(DocHistory data)
        {
            // This uses the same route as Insert, so only the PUT verb marks the request as an
            // edit.
            await ServiceRequestV2.Put(ApiRoot + "/DocHistory/").Json().AddDataValues(data).RequestAsync();
        }

        /// <summary>
        /// 文档历史删除
        /// </summary>
        /// <param name="patientId">病人Id</param>
        /// <param name="docId">文档Id</param>
        /// <param name="historyId">历史Id</param>
        /// <returns>任务</returns>
        public async Task Delete(long patientId, int docId, long historyId)
        {
            // A history entry is addressed by patient, document and history Ids together, always
            // all three, sent as query arguments rather than in the path.
            await ServiceRequestV2.Delete(ApiRoot + "/DocHistory/").Arg("patientId", patientId.ToString()).Arg("docId", docId.ToString()).Arg("historyId", historyId.ToString()).RequestAsync();
        }

        /// <summary>
        /// 文档历史获取对象
        /// </summary>
        /// <param name="patientId">病人Id</param>
        /// <param name="docId">文档Id</param>
        /// <param name="historyId">历史Id</param>
        /// <returns>文档历史</returns>
        public async Task<DocHistory> Get(long patientId, int docId, long historyId)
        {
            // This uses the same three-part key as Delete, and the reply is read back as a single
            // DocHistory.
            return (await ServiceRequestV2.Get(ApiRoot + "/DocHistory/").Arg("patientId", patientId.ToString()).Arg("docId", docId.ToString()).Arg("historyId", historyId.ToString()).RequestAsync()).One<DocHistory>(isHis: true);
        }
    }
}
