/*
 * Wraps the remote HIS service for GyHospitalDipInfo records in four static calls, each building
 * and awaiting one ServiceRequestV2 request with no shared state. Insert (POST) and Update (PUT)
 * send the whole entity as a JSON body to the same path, while Delete and Get put the key in the
 * URL. Only Get reads the response.
 */
using System;
using Newtonsoft.Json;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api.Auto
{
	/// <summary>
	/// HIS后台API客户端_自动生成。对应模型：GyHospitalDipInfo
	/// </summary>
	public class GyHospitalDipInfoAutoApi
	{
		/// <summary>
		/// 添加HIS后台记录
		/// </summary>
		/// <param name="data">实体</param>
		public static async Task Insert(GyHospitalDipInfo data)
		{
			await ServiceRequestV2.Post("His/GyHospitalDipInfo").Json().AddDataValues(data, true).RequestAsync();
		}

		/// <summary>
		/// 更新HIS后台记录
		/// </summary>
		/// <param name="data">实体</param>
		public static async Task Update(GyHospitalDipInfo data)
		{
			await ServiceRequestV2.Put("His/GyHospitalDipInfo").Json().AddDataValues(data, true).RequestAsync();
		}

		/// <summary>
		/// 删除HIS后台记录
		/// </summary>
		/// <param name="id">主键</param>
		public static async Task Delete(object id)
		{
			// The key is joined by string concatenation, so a null id gives the bare path ending
			// in a slash.
			await ServiceRequestV2.Delete("His/GyHospitalDipInfo/" + id).RequestAsync();
		}

		/// <summary>
		/// 获取指定主键的HIS后台记录
		/// </summary>
		/// <param name="id">主键</param>
		public static async Task<GyHospitalDipInfo> Get(object id)
		{
			var res = await ServiceRequestV2.Get("His/GyHospitalDipInfo/" + id).RequestAsync();
			// Takes the returned entity from the response's "data" member.
			return res.One<GyHospitalDipInfo>("data", true);
		}
	}
}
