/*
 * Gives static async add, change, remove and fetch calls for film layouts on the
 * pacs-FilmLayout/v2 resource, with no state kept between calls. Whole layouts travel as JSON
 * data, and single layouts are picked out by id together with hospitalCode.
 */
using System.Threading.Tasks;
using RenneZa.Pacs.Models.Db;
using Renneza.Service.Client;
namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    /// <summary>
    /// pacs-FilmLayout
    /// </summary>
    public class FilmLayoutAutoApi
    {
		/// <summary>
		/// 添加
		/// </summary>
        /// <param name="data"></param>
        public static async Task Insert(FilmLayout data)
        {
			// Only completion is awaited; whatever the service sends back is dropped.
			await ServiceRequestV2.Post("pacs-FilmLayout/v2")
				.Json()
				.AddDataValues(data)
				.RequestAsync();
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="data"></param>
        public static async Task Update(FilmLayout data)
        {
			// Mirrors Insert except for the Put verb, so both send the layout in one shape.
			await ServiceRequestV2.Put("pacs-FilmLayout/v2")
				.Json()
				.AddDataValues(data)
				.RequestAsync();
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="hospitalCode">医院代码(HospitalCode)</param>
        public static async Task Delete(long id,string hospitalCode)
        {
			// The id is sent as text, e.g. 7 as "7", next to hospitalCode.
			await ServiceRequestV2.Delete("pacs-FilmLayout/v2")
				.Arg("id",id.ToString())
				.Arg("hospitalCode",hospitalCode)
				.RequestAsync();
        }
        /// <summary>
        /// 查询一个
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="hospitalCode">医院代码(HospitalCode)</param>
        public static async Task<FilmLayout> Get(long id,string hospitalCode)
        {
            // Same lookup arguments as Delete, but the reply is kept.
            var rData = await ServiceRequestV2.Get("pacs-FilmLayout/v2")
				.Arg("id",id.ToString())
				.Arg("hospitalCode",hospitalCode)
				.RequestAsync();
            // One<FilmLayout> reads the reply back as the single layout returned.
            return rData.One<FilmLayout>();
        }
    }
}
