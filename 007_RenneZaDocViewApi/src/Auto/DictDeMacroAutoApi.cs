using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api.Auto
{
    /// <summary>
    /// 字典-字典宏定义接口（内部用）
    /// RenneZa.DocView.DictDeMacroModule
    /// 本代码由程序自动生成，请不要手动修改。
    /// </summary>
    public class DictDeMacroAutoApi : DocViewApiBase
    {
        
        /// <summary>
        /// 构造函数，输入用于访问接口的模块名和接口的根地址
        /// </summary>
        /// <param name="parentModule">用于访问接口的模块名</param>
        /// <param name="apiRoot">接口的根地址</param>
        public DictDeMacroAutoApi(string parentModule, string apiRoot) : base(parentModule, apiRoot) { }
        
        /// <summary>
        /// RenneZa.DocView.DictDeMacroModule.Insert
        /// 向后台添加一个 DictDeMacro 实体的数据并保存的接口。
        /// </summary>
        /// <param name="data">要添加的数据实体</param>
        public async Task Insert(DictDeMacro data)
        {
            // Insert and Update use the same address; the method, POST or PUT, decides between
            // adding and changing.
            await ServiceRequestV2.Post(this.ApiRoot + ("/v1/model/dictdemacro"))
                .Json()
                .AddDataValues(data, true, false)
                .RequestAsync();
            
            return ;
        }
        
        /// <summary>
        /// RenneZa.DocView.DictDeMacroModule.Update
        /// 向后台更新指定 DictDeMacro 实体的数据并保存的接口。
        /// </summary>
        /// <param name="data">要更新的数据实体</param>
        public async Task Update(DictDeMacro data)
        {
            await ServiceRequestV2.Put(this.ApiRoot + ("/v1/model/dictdemacro"))
                .Json()
                .AddDataValues(data, true, false)
                .RequestAsync();
            
            return ;
        }
        
        /// <summary>
        /// RenneZa.DocView.DictDeMacroModule.Delete
        /// 从后台删掉根据主键 Id 指定 DictDeMacro 实体并保存的接口。
        /// </summary>
        /// <param name="id">将要删除的 DictDeMacro 实体的 Id 属性值。</param>
        public async Task Delete(object id)
        {
            // Unlike list items, the macro key is a single value placed in the path through
            // ToString, so its string form must be the id the back end expects. A null id adds
            // nothing, leaving the bare "v1/model/dictdemacro/" address.
            await ServiceRequestV2.Delete(this.ApiRoot + ("/v1/model/dictdemacro/") + (id != null ? id.ToString() : ""))
                .RequestAsync();
            
            return ;
        }
        
        /// <summary>
        /// RenneZa.DocView.DictDeMacroModule.Get
        /// 根据主键 Id 从后台获取指定 DictDeMacro 实体的数据的接口。
        /// </summary>
        /// <param name="id">DictDeMacro 实体的 Id 属性值。</param>
        public async Task<DictDeMacro> Get(object id)
        {
            // As in Delete, the id travels in the path, not as a query argument.
            var rJson = await ServiceRequestV2.Get(this.ApiRoot + ("/v1/model/dictdemacro/") + (id != null ? id.ToString() : ""))
                .RequestAsync();
                        
            // As for list items, the entity comes from the "data" field of the reply.
            DictDeMacro value = rJson.One<DictDeMacro>("data", true);
            return value;
        }
    }
}
