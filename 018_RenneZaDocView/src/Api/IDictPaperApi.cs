/*
 * Declares one parameterless asynchronous call that returns a list of DictPaper records.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api
{
    public interface IDictPaperApi
    {
        Task<List<DictPaper>> List();
    }
}
