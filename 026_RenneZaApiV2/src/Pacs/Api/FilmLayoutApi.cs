/*
 * Adds two static lookups to the inherited members: List maps the GetFilmLayoutList result to
 * FilmLayout objects, and Get returns one untyped row keyed by hospital code and layout id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using RenneZa.Pacs.Models.Db;

using Renneza.Service.Client;

using RenneZa.Api.V2.Pacs.Api.Auto;

namespace RenneZa.Api.V2.Pacs.Api
{
    public class FilmLayoutApi : FilmLayoutAutoApi
    {
        public static async Task<List<FilmLayout>> List()
        {

            return (await ServiceRequestV2.Get("GetFilmLayoutList").RequestAsync()).List<FilmLayout>();

        }

        /// <summary>
        /// 注意返回t_film_anntation_tmp信息,为了方便数据流动
        /// </summary>
        public static async Task<object> Get(string hospitalCode, long id)
        {


            // The layout id travels as the layid argument beside hospital_code.
            return (await ServiceRequestV2.Get("GetFilmAnnotationTmpInfoByLayoutId").Arg("hospital_code", hospitalCode).Arg("layid", id).RequestAsync()).One();

        }
    }
}
