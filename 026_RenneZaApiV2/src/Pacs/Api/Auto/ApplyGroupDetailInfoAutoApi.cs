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
	/// ApplyGroupDetailInfo的自动代码访问工具
	/// </summary>
	public class ApplyGroupDetailInfoAutoApi
	{
		///<summary>
		/// 添加ApplyGroupDetailInfo
		///</summary>
		public static async Task Insert(ApplyGroupDetailInfo data)
		{
			// Posts the detail info as JSON to the path from table entry 2352; Update targets the
			// same path.
			await Renneza.Service.Client.ServiceRequestV2.Post(StringTable.Get(2352)).Json().AddDataValues(data, true).RequestAsync();
		}
		///<summary>
		/// 更新ApplyGroupDetailInfo
		///</summary>
		public static async Task Update(ApplyGroupDetailInfo data)
		{
			// Identical to Insert except that it sends PUT.
			await Renneza.Service.Client.ServiceRequestV2.Put(StringTable.Get(2352)).Json().AddDataValues(data, true).RequestAsync();
		}

		///<summary>
		/// 删除ApplyGroupDetailInfo
		///</summary>
		public static async Task Delete(object id)
		{
			// The id is appended to entry 2274's path; because id?.ToString() returns null for a
			// null id and string concatenation treats null as empty, the request then goes to the
			// bare base path.
			await Renneza.Service.Client.ServiceRequestV2.Delete(StringTable.Get(2274)+id?.ToString()).RequestAsync();
		}

		///<summary>
		/// 获取ApplyGroupDetailInfo实体
		///</summary>
		public static async Task<ApplyGroupDetailInfo> Get(object id)
		{
			// Uses the same id path as Delete with GET, then extracts a single
			// ApplyGroupDetailInfo via One using entry 138, the entry ApplyFlowRecordAutoApi.Get
			// also uses.
			ApplyGroupDetailInfo item = (await Renneza.Service.Client.ServiceRequestV2.Get(StringTable.Get(2274)+id?.ToString()).RequestAsync()).One<ApplyGroupDetailInfo>(StringTable.Get(138));
			return item;
		}
	}
}
