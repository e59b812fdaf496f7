/*
 * Declares asynchronous update, list and insert calls for DictDeSyllabus records. Update takes a
 * numeric id plus a string-keyed dictionary.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api
{
    public interface IDictDeSyllabusApi
    {
        Task Update(long id, IDictionary<string, object> postData);
        Task<List<DictDeSyllabus>> List();
        Task Insert(DictDeSyllabus dictDeSyllabus);
    }
}
