/*
 * Declares asynchronous list, add, edit, update, delete and content-fetch calls for DictDeDocTmpl
 * records. List requires hospCode, while type, deptId, userId and pid are optional and default to
 * null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api
{
    public interface IDictDeDocTmplApi
    {
        Task<List<DictDeDocTmpl>> List(string hospCode, int? type = null, long? deptId = null, long? userId = null, dynamic pid = null);
        /// <summary>
        /// Add and Edit take an isZip flag that defaults to true; Update has no such flag.
        /// </summary>
        Task Add(Dictionary<string, object> postData, bool isZip = true);
        Task Edit(Dictionary<string, object> postData, bool isZip = true);
        Task Update(Dictionary<string, object> postData);
        Task Delete(dynamic id);
        Task<DictDeDocTmplContent> GetContent(dynamic id);
    }
}
