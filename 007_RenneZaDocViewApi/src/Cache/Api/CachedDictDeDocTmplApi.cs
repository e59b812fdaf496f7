/*
 * Serves document templates and their content from the local cache instead of the remote API.
 * Reads go through LocalCachedQuery and turn cached rows back into models with Parse. SaveList and
 * SaveContent fill the cache by wrapping models in cached rows. Add, Delete and Edit reject calls
 * with CacheConst.ONLY_SUPPORT_QUERY, so the cache changes only through the two save methods.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.Common.HisCache;
using RenneZa.DocView.Models;
using RenneZa.DocView.Api.Cache.Model;
using RenneZa.DocView.Common;

namespace RenneZa.DocView.Api.Cache.Api
{
    public class CachedDictDeDocTmplApi : DocViewApiBase, ICachedDictDeDocTmplApi
    {

        public CachedDictDeDocTmplApi(string parentModule, string apiRoot) : base(parentModule, apiRoot)
        {
        }

        public Task Add(Dictionary<string, object> postData, bool isZip = true)
        {
            throw new NotImplementedException(CacheConst.ONLY_SUPPORT_QUERY);
        }

        public Task Delete(object id)
        {
            throw new NotImplementedException(CacheConst.ONLY_SUPPORT_QUERY);
        }

        public Task Edit(Dictionary<string, object> postData, bool isZip = true)
        {
            throw new NotImplementedException(CacheConst.ONLY_SUPPORT_QUERY);
        }

        public Task<DictDeDocTmplContent> GetContent(object id)
        {
            return Task.Run(() =>
            {
                // Looks up the one cached content row whose ID column equals id and converts it
                // back to a DictDeDocTmplContent.
                var cacheContent = LocalCachedQuery<CachedDictDeDocTmplContent>.New().Where("ID", id).QueryOne();
                return cacheContent.Parse();
            });
        }

        public Task<List<DictDeDocTmpl>> List(
          string hospCode,
          int? type = null,
          long? deptId = null,
            long? userId = null,
             object pid = null)
        {
            return Task.Run(() =>
            {
                var list = LocalCachedQuery<CachedDictDeDocTmpl>.New().Query();
                // A missing or empty cache yields an empty list rather than null.
                if (list == null || !list.Any())
                    return new List<DictDeDocTmpl>();
                // Rows are filtered by hospital before Parse, so rows from other hospitals are
                // never converted.
                list = list.FindAll(t => Equals(t.HOSP_CODE, hospCode));
                var cachedList = new List<DictDeDocTmpl>();
                foreach (var details in list)
                    cachedList.Add(details.Parse());
                return cachedList.FindAll(t =>
                {
                    // With no type, every type passes. When pid is given it is compared as text,
                    // so a numeric 5 and the string "5" match.
                    if (type.HasValue && !Equals(type, t.Type))
                        return false;
                    if (pid != null)
                        return Equals(pid.ToString(), t.Pid.ToString());
                    return true;
                });
            });
        }

        public Task Update(Dictionary<string, object> postData)
        {
            throw new NotImplementedException();
        }

        public void SaveContent(DictDeDocTmplContent item)
        {
            try
            {
                var cachedDictDeDocTmplContent = new CachedDictDeDocTmplContent(item);
                // Deleting before inserting makes a repeat save replace this item's cached row.
                // Any exception is caught and dropped, so the caller gets no sign of failure.
                LocalCachedOperator<CachedDictDeDocTmplContent>.New().Delete(cachedDictDeDocTmplContent);
                LocalCachedOperator<CachedDictDeDocTmplContent>.New().Insert(cachedDictDeDocTmplContent);
            }
            catch (Exception)
            {
            }
        }

        public void SaveList(List<DictDeDocTmpl> list)
        {
            try
            {
                // Templates are replaced one at a time. If one throws, the loop stops there and
                // the templates already saved stay in the cache.
                foreach (var docTmpl in list)
                {
                    var cachedDictDeDocTmpl = new CachedDictDeDocTmpl(docTmpl);
                    LocalCachedOperator<CachedDictDeDocTmpl>.New().Delete(cachedDictDeDocTmpl);
                    LocalCachedOperator<CachedDictDeDocTmpl>.New().Insert(cachedDictDeDocTmpl);
                }
            }
            catch (Exception)
            {
            }
        }

    }
}
