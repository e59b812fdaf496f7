/*
 * Wraps the film-layout-tmpl service endpoint as static async calls for FilmLayoutTmpl records.
 * Each call builds one ServiceRequestV2 request on the same base path and awaits RequestAsync. No
 * state is shared, so calls can run in any order.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Pacs.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    /// <summary>
    /// FilmLayoutTmplAutoApi服务请求。
    /// </summary>
    public class FilmLayoutTmplAutoApi
    {
        /// <summary>
        /// 新建。
        /// </summary>
        /// <param name="data">添加的数据。</param>
        /// <returns>任务。</returns>
        public static async Task Insert(FilmLayoutTmpl data)
        {
            // The whole entity goes into the JSON body, so data must already hold every value the
            // server needs. Update below does the same with PUT.
            await ServiceRequestV2.Post("/api/film-layout-tmpl/")
               .Json().AddDataValues(data, true)
                .RequestAsync();
        }

        /// <summary>
        /// 修改。
        /// </summary>
        /// <param name="data">更新的数据。</param>
        /// <returns>任务。</returns>
        public static async Task Update(FilmLayoutTmpl data)
        {
            await ServiceRequestV2.Put("/api/film-layout-tmpl/")
               .Json().AddDataValues(data, true)
                .RequestAsync();
        }

        /// <summary>
        /// 删除。
        /// </summary>
        /// <param name="id">删除的数据编号。</param>
        /// <param name="hospitalCode">删除的院编码。</param>
        /// <returns>任务。</returns>
        public static async Task Delete(long id, string hospitalCode)
        {
            // The record is named by id and hospitalCode arguments rather than by the path. The id
            // is sent as its decimal text, so 42 becomes "42".
            await ServiceRequestV2.Delete("/api/film-layout-tmpl/")
               .Arg("id", id.ToString())
               .Arg("hospitalCode", hospitalCode)
                .RequestAsync();
        }

        /// <summary>
        /// 获取。
        /// </summary>
        /// <param name="id">获取的数据编号。</param>
        /// <param name="hospitalCode">院编码。</param>
        /// <returns>FilmLayoutTmpl实例。</returns>
        public static async Task<FilmLayoutTmpl> Get(long id, string hospitalCode)
        {
            var retv = await ServiceRequestV2.Get("/api/film-layout-tmpl/")
                .Arg("id", id.ToString())
                .Arg("hospitalCode", hospitalCode)
                .RequestAsync();

            // The response is turned into a single FilmLayoutTmpl through One.
            return retv.One<FilmLayoutTmpl>();
        }
    }
}
