/*
 * Sends one POST, PUT, DELETE or GET request per call to the dict_paper resource through
 * ServiceRequestV2 to insert, update, delete or fetch DictPaper records; nothing is kept between
 * calls.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Pacs.Models.Db;


#pragma warning disable 1591

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    /// <summary>
	/// 方式(DictPaper)DAL Access
	/// </summary>
	public class DictPaperAutoApi
    {

        public static async Task Insert(DictPaper data)
        {
            // Insert and Update send the whole record as a JSON body, with no id in the path.
            await ServiceRequestV2.Post("dict_paper").Json().AddDataValues(data).RequestAsync();
        }

        public static async Task Update(DictPaper data)
        {
            await ServiceRequestV2.Put("dict_paper").Json().AddDataValues(data).RequestAsync();
        }

        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete("dict_paper/" + id).RequestAsync();
        }

        public static async Task<DictPaper> Get(object id)
        {
            return (await ServiceRequestV2.Get("dict_paper/" + id).RequestAsync()).One<DictPaper>();
        }
    }
}
