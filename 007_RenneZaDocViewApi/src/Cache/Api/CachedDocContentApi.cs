/*
 * Reads a patient's cached document from a local cache query, keyed by patient id and document id.
 * FindDocContentByDocId copies the parsed cache row into a dynamic object, optionally adding
 * fields from a template fetched through the factory's cached template API. Get returns the parsed
 * row as a typed record instead. Both run the lookup on a thread-pool task.
 */
using System.Linq;
using System.Threading.Tasks;
using RenneZa.DocView.Api.Cache.Model;
using RenneZa.DocView.Models;
using System.Dynamic;

namespace RenneZa.DocView.Api.Cache.Api
{
    public class CachedDocContentApi : DocViewApiBase, ICachedDocContentApi, IDocContentApi
    {
        public CachedDocContentApi(string parentModule,string apiRoot)
               : base(parentModule, apiRoot)
        {

        }

        public Task<object> FindDocContentByDocId(long patientId, int docId, bool fromTmpl = false, long? templateId = default(long?))
        {
            return Task.Run(() =>
            {
                // Both filters must match, so the row found is the one for this patient and this
                // document id.
                var c = RenneZa.His.Common.HisCache.LocalCachedQuery<CachedDocContent>.New()
                .Where(nameof(CachedDocContent.PATIENT_ID), patientId)
                .Where(nameof(CachedDocContent.DOC_ID), docId)
                .QueryOne().Parse();
                dynamic o = new ExpandoObject();
                o.content = c.Content;
                o.PatientId = c.PatientId;
                o.DocId = c.DocId;
                o.PaperCode = c.PaperCode;
                o.PrintOrientation = c.PrintOrientation;
                o.Left = c.Left;
                o.Bottom = c.Bottom;
                o.Top = c.Top;
                o.Right = c.Right;
                o.MarginHeader = c.MarginHeader;
                o.MarginFooter = c.MarginFooter;
                o.StartPageNo = c.StartPageNo;
                // Missing header or footer ids become empty strings rather than null.
                o.HeaderId = c.HeaderId ?? "";
                o.FooterId = c.FooterId ?? "";
                o.IsZip = c.IsZip;
                o.FileId = c.FileId;
                // Template metadata is added whenever a template id is given; fromTmpl alone,
                // without an id, adds nothing.
                if (templateId.HasValue)
                {
                    dynamic t = WdCachedDocViewApiFactory.Instance.CachedDictDocTmplContentApi.GetTmplContent(templateId.Value);
                    o.TmplAuthorId = t.TmplAuthorId;
                    o.TmplCreateDate = t.TmplCreateDate;
                    o.TmplId = t.TmplId;
                    o.TmplName = t.TmplName;
                    // With fromTmpl set, the template's body replaces the cached document content
                    // assigned above, so the caller gets the template text along with the
                    // document's page settings.
                    if (fromTmpl)
                    {
                        o.TmplOpCategory = t.TmplOpCategory;
                        o.TmplOpId = t.TmplOpId;
                        o.content = t.content;
                        o.TmplParent = t.TmplParent;
                        o.TmplPYCode = t.TmplPYCode;
                    }
                }

                // The cast makes the lambda return object, matching the Task<object> signature.
                return (object)o;
            });
        }

        public Task<DocContent> Get(long patientId, int docId)
        {
            // The cached document body as saved; null when the document was never cached.
            return Task.Run(() => RenneZa.His.Common.HisCache.LocalCachedQuery<CachedDocContent>.New()
                .Where(nameof(CachedDocContent.PATIENT_ID), patientId)
                .Where(nameof(CachedDocContent.DOC_ID), docId)
                .QueryOne()?.Parse());
        }
    }
}
