using System;
using System.Linq;

namespace RenneZa.His.Common
{
    /// <summary>
    /// Request paths of the HIS service.
    /// </summary>
    public static class HisUrl
    {
        /// <summary>
        /// 药房服务
        /// </summary>
        public const string YAOFANG = "yaofang";

        /// <summary>
        /// The request path with its query values escaped when escapeQuery is set (a change date
        /// such as "2024-05-01 08:00:00" holds a blank), so the path can be sent as it is.
        /// </summary>
        public static string HisGetRequestUrl(string url, bool escapeQuery)
        {
            if (string.IsNullOrEmpty(url) || !escapeQuery) return url;
            int q = url.IndexOf('?');
            if (q < 0) return url;
            var pairs = url.Substring(q + 1).Split('&').Where(p => p.Length > 0).Select(p =>
            {
                int eq = p.IndexOf('=');
                if (eq < 0) return p;
                return p.Substring(0, eq) + "=" + Uri.EscapeDataString(Uri.UnescapeDataString(p.Substring(eq + 1)));
            });
            return url.Substring(0, q) + "?" + string.Join("&", pairs);
        }
    }
}
