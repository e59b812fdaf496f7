/*
 * Declares list, get, insert and update calls for DictDocHeaderFooter records, plus Edit, which
 * takes a string-keyed dictionary instead of the model. List requires hospCode, and type is
 * optional.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api
{
    public interface IDictDocHeaderFooterApi
    {
        Task<List<DictDocHeaderFooter>> List(string hospCode, string type = null);
        Task Edit(Dictionary<string, object> data);
        Task<DictDocHeaderFooter> Get(dynamic id);
        Task Insert(DictDocHeaderFooter data);
        Task Update(DictDocHeaderFooter data);
    }
}
