using System;
using System.Linq;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    /// <summary>
    /// Base paths of the imaging (PACS) services. The clients add "/Resource" (or "Resource" after
    /// <see cref="ServiceApp.Pacs"/>) and, for one record, "/id".
    /// </summary>
    internal static class ApiUrlV2
    {
        public const string PacsApi = "api/pacs/api";
    }

    internal static class ServiceApp
    {
        public const string Pacs = ApiUrlV2.PacsApi + "/";
    }

    internal static class ServiceUrl
    {
        public const string PacsNode = "api/pacs/node";
    }

    /// <summary>
    /// Routes of the report page history; records and contents are written through the list
    /// routes and read one at a time.
    /// </summary>
    internal static class _api
    {
        public const string DocHistoryList = ApiUrlV2.PacsApi + "/DocHistoryList";
        public const string DocHistory = ApiUrlV2.PacsApi + "/DocHistory";
        public const string DocHistoryContentList = ApiUrlV2.PacsApi + "/DocHistoryContentList";
        /// <summary>The content id is appended to this route.</summary>
        public const string DocHistoryContentListById = DocHistoryContentList + "/";
    }

    /// <summary>
    /// Response fields of the older template services.
    /// </summary>
    internal static class OLD_PARAMS
    {
        public const string TABLE = "Table";
    }
}

namespace RenneZa.Pacs
{
    /// <summary>
    /// Routes of the department signature template services; the record id is appended.
    /// </summary>
    internal static class ApiUrl
    {
        public const string URL_DEDOCTMPL_4 = "pacsV2/dictDeDocTmpl/";
        public const string URL_DEDOCTMPLCONTENT_3 = "pacsV2/dictDeDocTmplContent/";
    }
}

namespace Renneza.Pacs.Api
{
    /// <summary>
    /// Writes a route the way the service names its methods: every path segment starts with a
    /// capital letter ("pacsV2/dictDeDocTmpl/" gives "PacsV2/DictDeDocTmpl/").
    /// </summary>
    internal static class MethodTitleUtil
    {
        public static string Title(string route)
        {
            if (string.IsNullOrEmpty(route))
            {
                return route;
            }
            return string.Join("/", route.Split('/')
                .Select(s => s.Length == 0 ? s : char.ToUpperInvariant(s[0]) + s.Substring(1)));
        }
    }
}
