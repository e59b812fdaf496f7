/*
 * Declares asynchronous list, get, insert and update calls for DictDeDateNumberText records. List
 * takes an integer kind, and Update takes a numeric id plus a string-keyed dictionary.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api
{
    public interface IDictDeDateNumberTextApi
    {
        Task<List<DictDeDateNumberText>> List(int kind);
        Task Update(long id, IDictionary<string, object> postData);
        Task<DictDeDateNumberText> Get(dynamic id);
        Task Insert(DictDeDateNumberText dictDeDateNumberText);
    }
}
