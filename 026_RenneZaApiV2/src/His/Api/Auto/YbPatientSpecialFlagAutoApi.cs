/*
 * Static wrappers over ServiceRequestV2 handle YbPatientSpecialFlag records, keyed differently
 * from the diagnosis API. Insert and Update send the entity as JSON. Delete and Get take an
 * untyped id and append it to YbPatientSpecialFlagGet to build the address, with no hospital code.
 * No state is shared between calls.
 */
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using RenneZa.Common;



 namespace RenneZa.Api.V2.His.Api.Auto
		{
		    /// <summary>
		    /// 患者特殊因素
		    /// </summary>
		    public class YbPatientSpecialFlagAutoApi
		    {
		
		        /// <summary>
		        /// 新增实体数据
		        /// </summary>
		        /// <param name="data">新增的实体类</param>
		        /// <returns></returns>
		        public static async Task Insert(YbPatientSpecialFlag data)
		        {
		            // Posts the whole entity as JSON, and the result of the request is not read.
		            await ServiceRequestV2.Post(HisAppServiceUrl.YbPatientSpecialFlag)
		                .Json()
		                .AddDataValues(data)
		                .RequestAsync();
		        }
		
		        /// <summary>
		        /// 修改实体数据
		        /// </summary>
		        /// <param name="data">更改的实体类</param>
		        /// <returns></returns>
		        public static async Task Update(YbPatientSpecialFlag data)
		        {
		            // This uses the same address and body as Insert, and only the verb changes to
		            // Put.
		            await ServiceRequestV2.Put(HisAppServiceUrl.YbPatientSpecialFlag)
		                  .Json()
		                  .AddDataValues(data)
		                  .RequestAsync();
		        }
		
		        /// <summary>
		        /// 删除实体
		        /// </summary>
		        /// <param name="id">实体主键</param>
		        /// <returns></returns>
		        public static async Task Delete(object id)
		        {
		            // The id is joined to the address text, so its ToString output becomes part of
		            // the path: an id of 42 adds "42", and a null id adds nothing. Delete reuses
		            // the fetch address constant.
		            await ServiceRequestV2.Delete(HisAppServiceUrl.YbPatientSpecialFlagGet + id)
		                .RequestAsync();
		        }
		
		       /// <summary>
		       /// 获取实体
		       /// </summary>
		       /// <param name="id">实体主键</param>
		       /// <returns></returns>
		       public static async Task<YbPatientSpecialFlag> Get(object id)
		       {
		            // The address is built the same way as in Delete, with no extra arguments.
		            var response = await ServiceRequestV2.Get(HisAppServiceUrl.YbPatientSpecialFlagGet + id)
		                                                 .RequestAsync();
		            // One<YbPatientSpecialFlag>() maps the response to a single entity.
		            return response.One<YbPatientSpecialFlag>();
		       }
		    }
		}
