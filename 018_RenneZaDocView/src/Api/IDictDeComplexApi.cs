/*
 * Declares one parameterless asynchronous call that returns a list of DictDeComplex records.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api
{
    public interface IDictDeComplexApi
    {
        Task<List<DictDeComplex>> List();
    }
}
