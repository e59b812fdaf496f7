/******************************************************************
*				 代码由代码生成工具自动生成                        * 
*                错误不负责,自己修改后请勿覆盖                       *     
********************************************************************/

using System;
using System.Threading.Tasks;

using RenneZa.Pacs.Models.Db;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
	/// <summary>
	/// ApplyFlowRecord的自动代码访问工具
	/// </summary>
	public class ApplyFlowRecordAutoApi
	{
		///<summary>
		/// 添加ApplyFlowRecord
		///</summary>
		public static async Task Insert(ApplyFlowRecord data)
		{
			// Posts the record as JSON to the path from table entry 2210, which Update shares.
			await Renneza.Service.Client.ServiceRequestV2.Post(StringTable.Get(2210)).Json().AddDataValues(data, true).RequestAsync();
		}
		///<summary>
		/// 更新ApplyFlowRecord
		///</summary>
		public static async Task Update(ApplyFlowRecord data)
		{
			// Same path and body as Insert; only the verb changes to PUT.
			await Renneza.Service.Client.ServiceRequestV2.Put(StringTable.Get(2210)).Json().AddDataValues(data, true).RequestAsync();
		}

		///<summary>
		/// 删除ApplyFlowRecord
		///</summary>
		public static async Task Delete(object id)
		{
			// Appends the id to the path from entry 2144; a null id makes id?.ToString() return
			// null, so the concatenation yields the bare base path.
			await Renneza.Service.Client.ServiceRequestV2.Delete(StringTable.Get(2144)+id?.ToString()).RequestAsync();
		}

		///<summary>
		/// 获取ApplyFlowRecord实体
		///</summary>
		public static async Task<ApplyFlowRecord> Get(object id)
		{
			// Reads from the same id path as Delete and converts the response into one
			// ApplyFlowRecord through One, passing entry 138.
			ApplyFlowRecord item = (await Renneza.Service.Client.ServiceRequestV2.Get(StringTable.Get(2144)+id?.ToString()).RequestAsync()).One<ApplyFlowRecord>(StringTable.Get(138));
			return item;
		}
	}
}
