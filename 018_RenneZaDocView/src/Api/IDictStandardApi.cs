/*
 * Declares asynchronous listing of DictStandard records and lookup of one record by a string id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api
{
    public interface IDictStandardApi
    {
        Task<List<DictStandard>> List();
        Task<DictStandard> Get(string id);
    }
}
