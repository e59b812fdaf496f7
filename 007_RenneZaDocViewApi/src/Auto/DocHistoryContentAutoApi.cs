using System; using Renneza.Service.Client; using RenneZa.DocView.Models;using System.Threading.Tasks;

namespace RenneZa.DocView.Api.Auto
{
    /// <summary>
    /// DocHistoryContent API
    /// </summary>
    public class DocHistoryContentAutoApi : DocViewApiBase
    {
        /// <summary>
        /// 初始化一个API类的实例
        /// </summary>
        /// <param name="parentModule">父模块</param>
        /// <param name="apiRoot">接口根目录</param>
        public DocHistoryContentAutoApi(string parentModule, string apiRoot) : base(parentModule, apiRoot)
        {
        }

        /// <summary>
        /// 文档历史附件增加
        /// </summary>
        /// <param name="data">文档历史附件</param>
        /// <returns>任务</returns>
        public async Task Insert(DocHistoryContent data)
        {
            // Unlike DocHistory, this route has no trailing slash, and the attachment travels as
            // the JSON body.
            await ServiceRequestV2.Post(ApiRoot + "/DocHistoryContent").Json().AddDataValues(data).RequestAsync();
        }

        /// <summary>
        /// 文档历史附件编辑
        /// </summary>
        /// <param name="data">文档历史附件</param>
        /// <returns>任务</returns>
        public async Task Update(DocHistoryContent data)
        {
            // This uses the same route as Insert, so only the PUT verb marks the request as an
            // edit.
            await ServiceRequestV2.Put(ApiRoot + "/DocHistoryContent").Json().AddDataValues(data).RequestAsync();
        }

        /// <summary>
        /// 文档历史附件删除
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>任务</returns>
        public async Task Delete(object id)
        {
            // The key is joined onto the path by string concatenation, so whatever id's ToString
            // returns is what the service receives.
            await ServiceRequestV2.Delete(ApiRoot + "/DocHistoryContent/" + id).RequestAsync();
        }

        /// <summary>
        /// 文档历史附件获取对象
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>文档历史附件</returns>
        public async Task<DocHistoryContent> Get(object id)
        {
            // This uses the same single-key path as Delete, and the reply is read as one
            // DocHistoryContent.
            return (await ServiceRequestV2.Get(ApiRoot + "/DocHistoryContent/" + id).RequestAsync()).One<DocHistoryContent>(isHis: true);
        }
    }
}
