/*
 * Follows the same four-call pattern for the /his/api/zyAdvancePaymentConf endpoint, with no
 * shared state. A record is identified by type, typeCode and hospitalCode together. Delete and Get
 * therefore pass these three as request arguments on the base path rather than as a path segment.
 * Insert and Update send the full object as JSON and differ only by POST versus PUT.
 */
namespace RenneZa.Api.V2.His.Api.Auto
{
	using System;
	using RenneZa.Common;
	using RenneZa.His.Models.Db;
	using Renneza.Service.Client;
	using System.Threading.Tasks;

	/// <summary>
	/// 住院预交款基础配置自动API
	/// </summary>
	public class ZyAdvancePaymentConfAutoApi
	{
		/// <summary>
		/// 插入住院预交款基础配置
		/// </summary>
		/// <param name="data">要插入的住院预交款基础配置对象</param>
		public static async Task Insert(ZyAdvancePaymentConf data)
		{
			await ServiceRequestV2
				.Post("/his/api/zyAdvancePaymentConf")
				.Json()
				.AddDataValues(data)
				.RequestAsync();
		}
		/// <summary>
		/// 更新住院预交款基础配置
		/// </summary>
		/// <param name="data">要更新的住院预交款基础配置对象</param>
		public static async Task Update(ZyAdvancePaymentConf data)
		{
			await ServiceRequestV2
				.Put("/his/api/zyAdvancePaymentConf")
				.Json()
				.AddDataValues(data)
				.RequestAsync();
		}
		/// <summary>
		/// 删除住院预交款基础配置
		/// </summary>
		/// <param name="type">要删除的住院预交款基础配置类型</param>
		/// <param name="typeCode">要删除的住院预交款基础配置类型代码</param>
		/// <param name="hospitalCode">要删除的住院预交款基础配置医院(机构)编码</param>
		public static async Task Delete(int type, string typeCode, string hospitalCode)
		{
			// type is an int, so it is converted with ToString and all three arguments go in as
			// strings. The two string keys are passed as given.
			await ServiceRequestV2
				.Delete("/his/api/zyAdvancePaymentConf")
				.Arg("type", type.ToString())
				.Arg("typeCode", typeCode)
				.Arg("hospitalCode", hospitalCode)
				.RequestAsync();
		}
		/// <summary>
		/// 读取住院预交款基础配置
		/// </summary>
		/// <param name="type">要读取的住院预交款基础配置类型</param>
		/// <param name="typeCode">要读取的住院预交款基础配置类型代码</param>
		/// <param name="hospitalCode">要读取的住院预交款基础配置医院(机构)编码</param>
		public static async Task<ZyAdvancePaymentConf> Get(int type, string typeCode, string hospitalCode)
		{
			var response = await ServiceRequestV2
				.Get("/his/api/zyAdvancePaymentConf")
				.Arg("type", type.ToString())
				.Arg("typeCode", typeCode)
				.Arg("hospitalCode", hospitalCode)
				.RequestAsync();
			// As in the other class, the result is read from the "dt" entry of the response.
			return response.One<ZyAdvancePaymentConf>("dt");
		}
	}
}
