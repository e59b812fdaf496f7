/*
 * Declares listing of history entries as dynamic items by patientId and docId, and fetching one
 * entry's DocHistoryContent by historyId.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api
{
    public interface IDocHistoryApi
    {
        Task<List<dynamic>> List(long patientId, int docId);
        Task<DocHistoryContent> GetContent(long patientId, int docId, int historyId);
    }
}
