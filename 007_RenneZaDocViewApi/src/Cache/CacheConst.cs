namespace RenneZa.DocView.Api.Cache
{
    /// <summary>
    /// Messages of the offline (cached) API clients.
    /// </summary>
    public static class CacheConst
    {
        /// <summary>
        /// Thrown by the calls a cached client cannot answer offline.
        /// </summary>
        public const string ONLY_SUPPORT_QUERY = "离线模式仅支持查询";
    }
}
