/*
 * Declares asynchronous calls for DictDocTmpl records in two forms: Insert and Update take the
 * model, while Add and Edit take a string-keyed dictionary. GetDetail returns a dynamic value by
 * numeric id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api
{
    public interface IDictDocTmplApi
    {
        /// <summary>
        /// Only dataType and hospCode are required here; every other argument defaults to null.
        /// </summary>
        Task<List<DictDocTmpl>> List(string dataType, string hospCode, long? deptId = null, long? userId = null, string type = null, long? pid = null, string key = null, int? creatorType1 = null, int? creatorType2 = null, int? sex1 = null, int? sex2 = null, string standardId = null);
        Task Insert(DictDocTmpl data);
        Task Update(DictDocTmpl data);
        Task Delete(dynamic id);
        Task Add(Dictionary<string, object> postData);
        Task<dynamic> GetDetail(long id);
        Task Edit(Dictionary<string, object> postData);
        Task<DictDocTmpl> Get(dynamic id);
    }
}
