/*
 * Declares asynchronous listing of DictDeComplexOption records by a string deId, and insertion of
 * a single record.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api
{
    public interface IDictDeComplexOptionApi
    {
        Task<List<DictDeComplexOption>> List(string deId);

        Task Insert(DictDeComplexOption data);
    }
}
