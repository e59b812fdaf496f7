#region

using System.Threading.Tasks;
using RenneZa.DocView.Models;
using Renneza.Service.Client;

#endregion


// ReSharper disable once CheckNamespace
namespace RenneZa.DocView.Api.Auto
{
    /// <summary>
    ///     词典模版自动化接口服务
    /// </summary>
    public class DictDocTmplAutoApi : DocViewApiBase
    {
        /// <summary>
        ///     构造函数
        /// </summary>
        /// <param name="parentModule">API接口的基础模块名称</param>
        /// <param name="apiRoot">给调用方分配的服务接口基础路径，接口会基于此路径添加业务范围部分</param>
        public DictDocTmplAutoApi(string parentModule, string apiRoot) : base(parentModule, apiRoot)
        {
        }

        /// <summary>
        ///     插入新记录
        /// </summary>
        /// <param name="data">词典模版数据</param>
        /// <returns></returns>
        public async Task Insert(DictDocTmpl data)
        {
            // Nothing is caught here, so any failure from RequestAsync reaches the caller through
            // the awaited task.
            await
                ServiceRequestV2.Post(ApiRoot + V2ApiRequestedScope.DictDocTmplAllScope)
                    .Json()
                    .AddDataValues(data)
                    .RequestAsync();
        }

        /// <summary>
        ///     更新记录
        /// </summary>
        /// <param name="data">词典模版数据</param>
        /// <returns></returns>
        public async Task Update(DictDocTmpl data)
        {
            // Put goes to the same collection path as Insert, not to the one-record path, so the
            // URL names no record and only the body data can identify it.
            await
                ServiceRequestV2.Put(ApiRoot + V2ApiRequestedScope.DictDocTmplAllScope)
                    .Json()
                    .AddDataValues(data)
                    .RequestAsync();
        }

        /// <summary>
        ///     删除记录
        /// </summary>
        /// <param name="id">词典模版 Id 值</param>
        /// <returns></returns>
        public async Task Delete(object id)
        {
            // The id is appended as its ToString() text with no separator or escaping added here;
            // a null id leaves only the scope path.
            await ServiceRequestV2.Delete(ApiRoot + V2ApiRequestedScope.DictDocTmplOneScope + id).RequestAsync();
        }

        /// <summary>
        ///     查询一条词典模版记录
        /// </summary>
        /// <param name="id">词典模版 Id 值</param>
        /// <returns></returns>
        public async Task<DictDocTmpl> Get(object id)
        {
            var response = await
                ServiceRequestV2.Get(ApiRoot + V2ApiRequestedScope.DictDocTmplOneScope + id)
                    .RequestAsync();

            return response.One<DictDocTmpl>();
        }
    }
}
