/*
 * Declares asynchronous add, get, version lookup, content update, list and delete calls for
 * DocInfo records.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api
{
    public interface IDocInfoApi
    {
        /// <summary>
        /// Add returns a string, whereas UpdateContent and Delete return a bare Task.
        /// </summary>
        Task<string> Add(Dictionary<string, object> postData);

        Task<DocInfo> Get(long patientId, int docId);

        /// <summary>
        /// The result is a nullable int, so callers must handle a null version.
        /// </summary>
        Task<int?> GetVersion(long patientId, int docId);

        Task UpdateContent(Dictionary<string, object> postData);

        Task<List<DocInfo>> List(string hospCode, long patientId, string userId = null, string standardId = null);

        Task Delete(long patientId, int docId);
    }
}
