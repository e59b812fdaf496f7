using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api.Auto
{
    /// <summary>
    /// 字典-枚举项接口（内部用）
    /// RenneZa.DocView.DictDeListItemModule
    /// 本代码由程序自动生成，请不要手动修改。
    /// </summary>
    public class DictDeListItemAutoApi : DocViewApiBase
    {
        
        /// <summary>
        /// 构造函数，输入用于访问接口的模块名和接口的根地址
        /// </summary>
        /// <param name="parentModule">用于访问接口的模块名</param>
        /// <param name="apiRoot">接口的根地址</param>
        public DictDeListItemAutoApi(string parentModule, string apiRoot) : base(parentModule, apiRoot) { }
        
        /// <summary>
        /// RenneZa.DocView.DictDeListItemModule.Insert
        /// 向后台添加一个 DictDeListItem 实体的数据并保存的接口。
        /// </summary>
        /// <param name="data">要添加的数据实体</param>
        public async Task Insert(DictDeListItem data)
        {
            // Insert and Update send to the same address; only the method (POST here, PUT in
            // Update) decides between adding and changing.
            await ServiceRequestV2.Post(this.ApiRoot + ("/v1/model/dictdelistitem"))
                .Json()
                .AddDataValues(data, true, false)
                .RequestAsync();
            
            return ;
        }
        
        /// <summary>
        /// RenneZa.DocView.DictDeListItemModule.Update
        /// 向后台更新指定 DictDeListItem 实体的数据并保存的接口。
        /// </summary>
        /// <param name="data">要更新的数据实体</param>
        public async Task Update(DictDeListItem data)
        {
            // This sends the same address and body as Insert; PUT makes the back end treat it as a
            // change to an existing item.
            await ServiceRequestV2.Put(this.ApiRoot + ("/v1/model/dictdelistitem"))
                .Json()
                .AddDataValues(data, true, false)
                .RequestAsync();
            
            return ;
        }
        
        /// <summary>
        /// RenneZa.DocView.DictDeListItemModule.Delete
        /// 从后台删掉根据主键 DeId、Idx 指定 DictDeListItem 实体并保存的接口。
        /// </summary>
        /// <param name="deId">将要删除的 DictDeListItem 实体的 DeId 属性值。</param>
        /// <param name="idx">将要删除的 DictDeListItem 实体的 Idx 属性值。</param>
        public async Task Delete(long deId, int idx)
        {
            // The item has a two-part key, so both DeId and Idx go as the query arguments de_id
            // and idx. Either one alone does not name a single item.
            await ServiceRequestV2.Delete(this.ApiRoot + ("/v1/model/dictdelistitem"))
                .Arg("de_id", deId.ToString())
                .Arg("idx", idx.ToString())
                .RequestAsync();
            
            return ;
        }
        
        /// <summary>
        /// RenneZa.DocView.DictDeListItemModule.Get
        /// 根据主键 DeId、Idx 从后台获取指定 DictDeListItem 实体的数据的接口。
        /// </summary>
        /// <param name="deId">DictDeListItem 实体的 DeId 属性值。</param>
        /// <param name="idx">DictDeListItem 实体的 Idx 属性值。</param>
        public async Task<DictDeListItem> Get(long deId, int idx)
        {
            var rJson = await ServiceRequestV2.Get(this.ApiRoot + ("/v1/model/dictdelistitem"))
                .Arg("de_id", deId.ToString())
                .Arg("idx", idx.ToString())
                .RequestAsync();
                        
            // The entity is read from the "data" field of the reply.
            DictDeListItem value = rJson.One<DictDeListItem>("data", true);
            return value;
        }
    }
}
