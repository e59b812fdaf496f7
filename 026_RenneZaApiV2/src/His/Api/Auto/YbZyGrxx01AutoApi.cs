/*
 * Static helpers for inpatient YbZyGrxx01 records that work with the remote service through
 * ServiceRequestV2. A record is identified by four values (hisRegCode, hospitalCode,
 * medicalTypeCode, hisBusType), which are sent as named arguments instead of being added to the
 * route. Insert and Update send the whole record as JSON.
 */
using RenneZa.His.Models.Db;
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api.Auto
{
	/// <summary>
	/// 医保对接内部数据模型 - 就诊信息(住院)
	/// </summary>
	public class YbZyGrxx01AutoApi
	{
	
	
		/// <summary>
		/// 插入方法
		/// </summary>
		/// <returns></returns>
		public static async Task Insert( YbZyGrxx01 data)
		{
			 // Posts the full record as a JSON body.
			 await ServiceRequestV2.Post(ServiceRoutes.YbZyGrxx01).Json().AddDataValues(data).RequestAsync();
		}


		/// <summary>
		/// 修改方法
		/// </summary>
		/// <returns></returns>
		public static async Task Update(YbZyGrxx01 data)
		{
			 await ServiceRequestV2.Put(ServiceRoutes.YbZyGrxx01).Json().AddDataValues(data).RequestAsync();
		}


		/// <summary>
		/// 删除方法
		/// </summary>
		/// <returns></returns>
		public static async Task Delete(string hisRegCode,string hospitalCode,long medicalTypeCode,int hisBusType)
		{
				// Names the record by all four key values; the numbers are sent as text, so
				// medicalTypeCode 3 becomes "3". It uses the base route, unlike Get.
				await ServiceRequestV2.Delete(ServiceRoutes.YbZyGrxx01).Arg("hisRegCode", hisRegCode).Arg("hospitalCode", hospitalCode).Arg("medicalTypeCode", medicalTypeCode.ToString()).Arg("hisBusType", hisBusType.ToString()).RequestAsync();
	}

		/// <summary>
		/// 获取单个信息
		/// </summary>
		/// <returns></returns>
		public static async Task<YbZyGrxx01> Get(string hisRegCode,string hospitalCode,long medicalTypeCode,int hisBusType)
		{
			// Fetches through the separate route YbZyGrxx01_Get, with the same four arguments that
			// Delete sends.
			var entity = await ServiceRequestV2.Get(ServiceRoutes.YbZyGrxx01_Get).Arg("hisRegCode", hisRegCode).Arg("hospitalCode", hospitalCode).Arg("medicalTypeCode", medicalTypeCode.ToString()).Arg("hisBusType", hisBusType.ToString()).RequestAsync();

			return entity.One<YbZyGrxx01>();
		}



	}
}
