/*
 * Maps insert, update, delete and read of DictDocTmplContent records onto POST, PUT, DELETE and
 * GET requests for the dict_doc_tmpl_content resource via ServiceRequestV2, holding no state
 * between calls.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Pacs.Models.Db;


#pragma warning disable 1591

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    /// <summary>
	/// 词条(DictDocTmplContent)DAL Access
	/// </summary>
	public class DictDocTmplContentAutoApi
    {

        public static async Task Insert(DictDocTmplContent data)
        {
            await ServiceRequestV2.Post("dict_doc_tmpl_content").Json().AddDataValues(data).RequestAsync();
        }

        public static async Task Update(DictDocTmplContent data)
        {
            await ServiceRequestV2.Put("dict_doc_tmpl_content").Json().AddDataValues(data).RequestAsync();
        }

        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete("dict_doc_tmpl_content/" + id).RequestAsync();
        }

        public static async Task<DictDocTmplContent> Get(object id)
        {
            // Appends the id's string form to the path, so id 7 requests dict_doc_tmpl_content/7,
            // and reads the reply as one record.
            return (await ServiceRequestV2.Get("dict_doc_tmpl_content/" + id).RequestAsync()).One<DictDocTmplContent>();
        }
    }
}
