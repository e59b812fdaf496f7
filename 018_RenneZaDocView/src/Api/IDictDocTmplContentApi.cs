/*
 * Declares get, update and paper lookup for DictDocTmplContent. Get and GetPaper take a dynamic
 * id, and GetPaper returns a dynamic value.
 */
using System.Threading.Tasks;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api
{
    public interface IDictDocTmplContentApi
    {
        Task<DictDocTmplContent> Get(dynamic id);
        Task Update(DictDocTmplContent data);
        Task<dynamic> GetPaper(dynamic id);
    }
}
