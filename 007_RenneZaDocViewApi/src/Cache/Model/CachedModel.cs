/*
 * Abstract base for the cached wrappers. It adds Parse to OperaterLocalCachedBase, and its
 * constructor accepts the model but stores nothing from it.
 */
using System.Runtime.CompilerServices;
using RenneZa.His.Common.HisCache;

namespace RenneZa.DocView.Api.Cache.Model {
    /// <seealso cref="RenneZa.His.Common.HisCache.OperaterLocalCachedBase" />
    public abstract class CachedModel<TModel, TCachedModel> : OperaterLocalCachedBase {
        /// <summary>
        /// 解析
        /// </summary>
        public abstract TModel Parse();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachedModel(TModel model) {
        }
    }
}
