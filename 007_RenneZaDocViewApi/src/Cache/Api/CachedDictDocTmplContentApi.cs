/*
 * Reads and writes document template content held in the local HisCache store as
 * CachedDictDocTmplContent rows, whose CONTENT column keeps JSON text. SaveContent and
 * UpdateContent write rows, Get returns the parsed model, and GetTmplContent turns the stored JSON
 * into an ExpandoObject; GetPaper and Update throw.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RenneZa.DocView.Api.Cache.Model;
using RenneZa.DocView.Models;
using HisCache = RenneZa.His.Common.HisCache;

namespace RenneZa.DocView.Api.Cache.Api
{
    public class CachedDictDocTmplContentApi : DocViewApiBase, ICachedDictDocTmplContentApi, IDictDocTmplContentApi {
        public CachedDictDocTmplContentApi(string parentModule, string apiRoot) : base(parentModule, apiRoot) {}
        public Task<DictDocTmplContent> Get(object id) {
            return Task.Run(() =>
            {
                return HisCache.LocalCachedQuery<CachedDictDocTmplContent>.New().Where("ID", id).QueryOne().Parse();
            });
        }

        public Task<object> GetPaper(object id) {
            throw new NotImplementedException("接口禁止调用");
        }

        public Task Update(DictDocTmplContent data) {
            throw new NotImplementedException("接口禁止调用");
        }
        /// <summary>
        /// Builds a fresh cached row from tmplContent and deletes before inserting it; any
        /// exception is dropped, so the caller never learns of a failed save.
        /// </summary>
        public void SaveContent(DictDocTmplContent tmplContent) {
            try {
                var cached = new CachedDictDocTmplContent(tmplContent);
                HisCache.LocalCachedOperator<CachedDictDocTmplContent>.New().Delete(cached);
                HisCache.LocalCachedOperator<CachedDictDocTmplContent>.New().Insert(cached);
            } catch (Exception) { }
        }

        public void UpdateContent(long id, dynamic content) {
            try {
                var cached = HisCache.LocalCachedQuery<CachedDictDocTmplContent>.New().Where("ID", id).QueryOne();
                // A missing row is not created here; the update is skipped, so the content must
                // first be stored through SaveContent.
                if (cached == null) {
                    return;
                }
                // Stored as JSON, the form GetTmplContent reads back.
                cached.CONTENT = JsonConvert.SerializeObject(content);
                HisCache.LocalCachedOperator<CachedDictDocTmplContent>.New().Update(cached);
            } catch (Exception) { }
        }

        public dynamic GetTmplContent(long id) {
            var cached = HisCache.LocalCachedQuery<CachedDictDocTmplContent>.New().Where("ID", id).QueryOne();
            cached.Parse();
            // No try is used here, so a failed lookup or invalid JSON reaches the caller as an
            // exception; the ExpandoObject lets callers read JSON keys as dynamic members.
            return JsonConvert.DeserializeObject<ExpandoObject>(cached.CONTENT);
        }
    }
}
