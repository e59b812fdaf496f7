/*
 * Wraps the remote insert, update, delete and get calls for date-number-text conversion records.
 * The pattern matches the complex-option API, except that a record has a single key, which is
 * written into the URL path instead of being sent as an argument.
 */
using Newtonsoft.Json;
using RenneZa;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api.Auto
{
    /// <summary>
    /// 字典：日期数字文本转换表 的接口类
    /// </summary>
	public class DictDeDateNumberTextAutoApi : DocViewApiBase
	{
        /// <summary>
        /// Passes both values straight to DocViewApiBase.
        /// </summary>
        public DictDeDateNumberTextAutoApi(string parentModule, string apiRoot) : base(parentModule, apiRoot)
		{
		}

        /// <summary>
        /// 插入数据
        /// </summary>
        public async System.Threading.Tasks.Task Insert(DictDeDateNumberText data)
        {
            // POST to /Insert with a JSON body built from data. Update below sends the same body
            // with PUT.
            await Renneza.Service.Client.ServiceRequestV2.Post(ApiRoot + "/Insert")
               .Json()
               .AddDataValues(data, true, false)
               .RequestAsync();
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public async System.Threading.Tasks.Task Update(DictDeDateNumberText data)
        {
            await Renneza.Service.Client.ServiceRequestV2.Put(ApiRoot + "/Update")
               .Json()
               .AddDataValues(data, true, false)
               .RequestAsync();
        }

        /// <summary>
        /// 明确指定数据ID删除数据
        /// </summary>
        /// <param name="id">id</param>
        public async System.Threading.Tasks.Task Delete(object id)
        {
            // Because id is typed object, string concatenation uses its ToString() as the path
            // suffix. For example, id 42 gives ApiRoot + "/Delete_42", while a null id adds
            // nothing after "Delete_".
            await Renneza.Service.Client.ServiceRequestV2.Delete(ApiRoot + "/Delete_" + id)
               .RequestAsync();
        }

        /// <summary>
        /// 明确指定数据ID获取单条数据
        /// </summary>
        /// <param name="id">id</param>
        public async System.Threading.Tasks.Task<DictDeDateNumberText> Get(object id)
        {
            // Builds the path the same way with "Get_", then One maps the response to a
            // DictDeDateNumberText.
            return (await Renneza.Service.Client.ServiceRequestV2.Get(ApiRoot + "/Get_" + id)
               .RequestAsync()).One<DictDeDateNumberText>();
        }
    }
}
