/*
 * Wraps four remote calls on the pacs-FilmAnnotationTmpl/v2 resource as static async methods that
 * share no state. Insert and Update send a whole record as JSON, while Delete and Get name one
 * record by id and hospitalCode, and only Get reads the reply.
 */
using System.Threading.Tasks;
using RenneZa.Pacs.Models.Db;
using Renneza.Service.Client;
namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    /// <summary>
    /// pacs-FilmAnnotationTmpl
    /// </summary>
    public class FilmAnnotationTmplAutoApi
    {
		/// <summary>
		/// 添加
		/// </summary>
        /// <param name="data"></param>
        public static async Task Insert(FilmAnnotationTmpl data)
        {
			// The reply is awaited but not read, so callers learn only that the request finished.
			await ServiceRequestV2.Post("pacs-FilmAnnotationTmpl/v2")
				.Json()
				.AddDataValues(data)
				.RequestAsync();
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="data"></param>
        public static async Task Update(FilmAnnotationTmpl data)
        {
			// Same JSON body as Insert; only Put in place of Post sets a change apart from an
			// addition.
			await ServiceRequestV2.Put("pacs-FilmAnnotationTmpl/v2")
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
			// Arg takes text, so the long id goes as its decimal string, e.g. 42 becomes "42".
			await ServiceRequestV2.Delete("pacs-FilmAnnotationTmpl/v2")
				.Arg("id",id.ToString())
				.Arg("hospitalCode",hospitalCode)
				.RequestAsync();
        }
        /// <summary>
        /// 查询一个
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="hospitalCode">医院代码(HospitalCode)</param>
        public static async Task<FilmAnnotationTmpl> Get(long id,string hospitalCode)
        {
            // Uses the same two arguments as Delete, but keeps the reply.
            var rData = await ServiceRequestV2.Get("pacs-FilmAnnotationTmpl/v2")
				.Arg("id",id.ToString())
				.Arg("hospitalCode",hospitalCode)
				.RequestAsync();
            // One<FilmAnnotationTmpl> turns the reply into the single record returned.
            return rData.One<FilmAnnotationTmpl>();
        }
    }
}
