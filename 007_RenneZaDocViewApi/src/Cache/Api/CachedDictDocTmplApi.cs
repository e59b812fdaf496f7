/*
 * Serves document template dictionary entries from a local HisCache store rather than a remote
 * service. Get and List read CachedDictDocTmpl rows and turn each into a DictDocTmpl through
 * Parse. SaveList and SaveModel write models back by wrapping them in CachedDictDocTmpl. Every
 * other write or detail call of the interface throws NotImplementedException, so the cache is
 * filled only through the two save methods.
 */
using RenneZa.DocView.Api.Cache.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.DocView.Models;
using RenneZa.DocView.Common;
using HisCache = RenneZa.His.Common.HisCache;

namespace RenneZa.DocView.Api.Cache.Api
{
    public class CachedDictDocTmplApi : DocViewApiBase, ICachedDictDocTmplApi, IDictDocTmplApi {
        public CachedDictDocTmplApi(string parentModule, string apiRoot) : base(parentModule, apiRoot) {}
        public Task Add(Dictionary<string,object> postData) {
            throw new NotImplementedException("接口禁止调用");
        }

        public Task Delete(object id) {
            throw new NotImplementedException("接口禁止调用");
        }

        public Task Edit(Dictionary<string, object> postData) {
            throw new NotImplementedException("接口禁止调用");
        }
        public Task<DictDocTmpl> Get(object id) {
            return Task.Run(() =>
            {
                // Fetches the single cached row whose ID column equals id and converts it to the
                // model on a thread-pool task.
                return HisCache.LocalCachedQuery<CachedDictDocTmpl>.New().Where("ID", id).QueryOne().Parse();
            });
        }

        public Task<object> GetDetail(long id) {
            throw new NotImplementedException("接口禁止调用");
        }

        public Task Insert(DictDocTmpl data)
        {
            throw new NotImplementedException("接口禁止调用");
        }

        /// <summary>
        /// Of all the filter parameters, only hospCode affects the result; the rest are accepted to
        /// match the interface and are not read.
        /// </summary>
        public Task<List<DictDocTmpl>> List(string dataType, string hospCode, long? deptId = null, long? userId = null, string type = null,
            long? pid = null, string key = null, int? creatorType1 = null, int? creatorType2 = null, int? sex1 = null, int? sex2 = null,
            string standardId = null)
        {
            return Task.Run(() =>
            {
                var QueryAll = HisCache.LocalCachedQuery<CachedDictDocTmpl>.New().Query();
                // An empty or null cache yields an empty list rather than null, so callers can
                // enumerate the result directly.
                if (QueryAll == null || !QueryAll.Any()) {
                    return new List<DictDocTmpl>();
                }
                var dictTmplList = new List<DictDocTmpl>();
                foreach (var cached in QueryAll) {
                    dictTmplList.Add(cached.Parse());
                }
                return dictTmplList.FindAll(c =>
                {
                    // Keeps templates whose code matches the logged-in hospital or the given
                    // hospCode. object.Equals lets a null hospCode match templates with a null
                    // code without throwing.
                    return object.Equals(DocSysParam.HospitalCode, c.HospCode) || object.Equals(hospCode, c.HospCode);
                });
            }); 
        }

        public Task Update(DictDocTmpl data)
        {
            throw new NotImplementedException("接口禁止调用");
        }

        public void SaveList(List<DictDocTmpl> list)
        {
            // The try wraps the whole loop, so an exception on one model ends the loop silently,
            // while models saved before it stay in the cache.
            try {
                foreach (var model in list) {
                    var cached = new CachedDictDocTmpl(model);
                    // Delete runs before Insert for the same cached object; in the opposite order
                    // the row just inserted would be deleted.
                    HisCache.LocalCachedOperator<CachedDictDocTmpl>.New().Delete(cached);
                    HisCache.LocalCachedOperator<CachedDictDocTmpl>.New().Insert(cached);
                }
            } catch(Exception) {}
        }
        public void SaveModel(DictDocTmpl model) {
            try {
                var cached = new CachedDictDocTmpl(model);
                HisCache.LocalCachedOperator<CachedDictDocTmpl>.New().Delete(cached);
                HisCache.LocalCachedOperator<CachedDictDocTmpl>.New().Insert(cached);
            } catch (Exception) { }
        }
    }
}
