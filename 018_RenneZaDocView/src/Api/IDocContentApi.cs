/*
 * Declares two lookups by patientId and docId. FindDocContentByDocId also takes a fromTmpl flag,
 * which defaults to false, and an optional templateId.
 */
using System.Threading.Tasks;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api
{
    public interface IDocContentApi
    {
        Task<dynamic> FindDocContentByDocId(long patientId, int docId, bool fromTmpl = false, long? templateId = null);
        Task<DocContent> Get(long patientId, int docId);
    }
}
