/*
 * Wraps the remote insert, update, delete and get calls for complex-element option records. Each
 * method builds a request with ServiceRequestV2 against ApiRoot plus an action path, then awaits
 * it. Only Get hands back content. A record is addressed by the pair deId and id, both passed as
 * named arguments.
 */
using Newtonsoft.Json;
using RenneZa;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api.Auto
{
    /// <summary>
    /// 字典：复杂元素选项表 的接口类
    /// </summary>
	public class DictDeComplexOptionAutoApi : DocViewApiBase
	{
        /// <summary>
        /// Both arguments go unchanged to DocViewApiBase; this class sets no state of its own.
        /// </summary>
        public DictDeComplexOptionAutoApi(string parentModule, string apiRoot) : base(parentModule, apiRoot)
		{
		}

        /// <summary>
        /// 插入数据
        /// </summary>
        public async System.Threading.Tasks.Task Insert(DictDeComplexOption data)
        {
            // Insert and Update send the same JSON body, built from data with the same
            // AddDataValues flags. They differ only in the verb and path: POST /Insert here, PUT
            // /Update below.
            await Renneza.Service.Client.ServiceRequestV2.Post(ApiRoot + "/Insert")
               .Json()
               .AddDataValues(data, true, false)
               .RequestAsync();
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public async System.Threading.Tasks.Task Update(DictDeComplexOption data)
        {
            await Renneza.Service.Client.ServiceRequestV2.Put(ApiRoot + "/Update")
               .Json()
               .AddDataValues(data, true, false)
               .RequestAsync();
        }

        /// <summary>
        /// 明确指定数据ID删除数据
        /// </summary>
        /// <param name="deId">deId</param><param name="id">id</param>
        public async System.Threading.Tasks.Task Delete(long deId, int id)
        {
            // Both key parts are required and are sent as strings. For example, deId 12 and id 3
            // go out as "12" and "3".
            await Renneza.Service.Client.ServiceRequestV2.Delete(ApiRoot + "/Delete")
               .Arg("deId", deId.ToString())
               .Arg("id", id.ToString())
               .RequestAsync();
        }

        /// <summary>
        /// 明确指定数据ID获取单条数据
        /// </summary>
        /// <param name="deId">deId</param><param name="id">id</param>
        public async System.Threading.Tasks.Task<DictDeComplexOption> Get(long deId, int id)
        {
            // Sends the same two arguments as Delete, then One turns the awaited response into a
            // single DictDeComplexOption.
            return (await Renneza.Service.Client.ServiceRequestV2.Get(ApiRoot + "/Get")
               .Arg("deId", deId.ToString())
               .Arg("id", id.ToString())
               .RequestAsync()).One<DictDeComplexOption>();
        }
    }
}
