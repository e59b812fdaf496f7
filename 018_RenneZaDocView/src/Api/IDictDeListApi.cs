/*
 * Declares insert, list, get and update calls for DictDeList records. GetSync is the only member
 * whose return value is not wrapped in a Task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api
{
    public interface IDictDeListApi
    {
        Task Insert(DictDeList data);
        Task<List<DictDeList>> List();
        DictDeList GetSync(dynamic id);
        Task Update(long id, IDictionary<string, object> postData);
        Task<DictDeList> Get(dynamic id);
    }
}
