/*
 * Declares listing of DictDeMacro records and GetMacroData, which takes a patient, document,
 * hospital code and ids and returns string-keyed dictionaries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api
{
    public interface IDictDeMacroApi
    {
        Task<List<DictDeMacro>> List();
        Task<List<Dictionary<string, object>>> GetMacroData(long patientId, int docId, string hospCode, IEnumerable<string> ids);
    }
}
