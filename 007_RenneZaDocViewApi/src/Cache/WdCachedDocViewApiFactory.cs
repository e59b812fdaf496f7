/*
 * Builds and exposes the cached API objects. CreateFactory creates each cached API with the same
 * parentModule and urlRoot, passes them to the constructor, and stores the result in the static
 * Instance. The constructor hands the APIs to WdDocViewApiFactory by position, with null in the
 * slots it does not fill, and keeps typed references to five of them. The read-only properties
 * return those references.
 */
using System.Runtime.CompilerServices;
using RenneZa.DocView.Api.Cache.Api;

namespace RenneZa.DocView.Api.Cache {
    /// <summary>
    /// 缓存接口工厂
    /// </summary>
    public class WdCachedDocViewApiFactory : WdDocViewApiFactory {
        /// <summary>
        /// Null until CreateFactory runs. Each call to CreateFactory replaces it with a new
        /// factory, and since the field is not readonly, other code can also reassign it.
        /// </summary>
        public static WdCachedDocViewApiFactory Instance;
        private readonly ICachedDictDeDocTmplApi cachedDictDeDocTmplApi;
        private readonly ICachedDictDocTmplApi cachedDictDocTmplApi;
        private readonly ICachedDictDocTmplContentApi cachedDictDocTmplContentApi;
        private readonly ICachedDocInfoApi cachedDocInfoApi;
        private readonly ICachedDocContentApi cachedDocContentApi;

        /// <summary>
        /// Arguments are passed in the constructor's parameter order: macro, DocTmpl,
        /// DocTmplContent, DeDocTmpl, DocInfo, DocContent. Reordering them would give the wrong
        /// interface to each slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WdCachedDocViewApiFactory CreateFactory(string parentModule, string urlRoot, string fileUrlRoot) {
            return Instance = new WdCachedDocViewApiFactory(new CachedDictDeMacroApi(parentModule, urlRoot),
                new CachedDictDocTmplApi(parentModule, urlRoot),
                new CachedDictDocTmplContentApi(parentModule, urlRoot),
                new CachedDictDeDocTmplApi(parentModule, urlRoot),
                new CachedDocInfoApi(parentModule, urlRoot),
                new CachedDocContentApi(parentModule, urlRoot));
        }

        /// <summary>
        /// The base slots are positional: the macro API goes first, the next two slots get null,
        /// then come the DocTmpl, DocTmplContent, DeDocTmpl, DocInfo and DocContent APIs, and the
        /// last nine of the seventeen slots get null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WdCachedDocViewApiFactory(ICachedDictDeMacroApi dictDeMacroApi, ICachedDictDocTmplApi dictDocTmplApi, ICachedDictDocTmplContentApi dictDocTmplContentApi,
            ICachedDictDeDocTmplApi dictDeDocTmplApi, ICachedDocInfoApi docInfoApi, ICachedDocContentApi docContentApi) : base(
                dictDeMacroApi, null, null, dictDocTmplApi,
                dictDocTmplContentApi, dictDeDocTmplApi, docInfoApi,
                docContentApi, null, null, null, null, null, null,
                null, null, null) {
            // Keeps the cached interface types alongside what the base receives, so the properties
            // below return them without casting. The macro API is passed only to the base and has
            // no typed property here.
            cachedDictDeDocTmplApi = dictDeDocTmplApi;
            cachedDictDocTmplApi = dictDocTmplApi;
            cachedDictDocTmplContentApi = dictDocTmplContentApi;
            cachedDocInfoApi = docInfoApi;
            cachedDocContentApi = docContentApi;
        }

        /// <summary>
        /// 文书结构接口
        /// </summary>
        public ICachedDictDeDocTmplApi CachedDictDeDocTmplApi {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return cachedDictDeDocTmplApi; }
        }

        /// <summary>
        /// 模板接口
        /// </summary>
        public ICachedDictDocTmplApi CachedDictDocTmplApi {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return cachedDictDocTmplApi; }
        }

        /// <summary>
        /// 模板内容接口
        /// </summary>
        public ICachedDictDocTmplContentApi CachedDictDocTmplContentApi {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return cachedDictDocTmplContentApi; }
        }

        /// <summary>
        /// 病历文书信息接口
        /// </summary>
        public ICachedDocInfoApi CachedDocInfoApi {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return cachedDocInfoApi; }
        }

        /// <summary>
        /// 病历文书内容接口
        /// </summary>
        public ICachedDocContentApi CachedDocContentApi {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return cachedDocContentApi; }
        }
    }
}
