using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Model;
using Renneza.Service.Client;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    /// <summary>
    /// Posts of the case-upload page to the HIS API server (JSON body, through ServiceRequestV2).
    /// </summary>
    internal static class RenneZaApiCaller
    {
        /// <summary>
        /// Page size of the paged post; a page with fewer rows is the last.
        /// </summary>
        public const int PageSize = 100;

        /// <summary>
        /// Posts the query with page (0-based) and size added and hands the page's rows to
        /// callback. A failed request is logged and hands nothing on.
        /// </summary>
        public static async void post<T>(string api, Dictionary<string, object> query, Func<List<T>, Task> callback, int page)
        {
            List<T> rows;
            try
            {
                var data = new Dictionary<string, object>(query) { ["page"] = page, ["size"] = PageSize };
                var response = await ServiceRequestV2.Post(api).Json().AddDataValues(data).RequestAsync();
                // Untyped rows are WDExpandoObjects, as the page's own row templates are: the page
                // reads them by member and by key, and their nested objects (Meta) by key.
                rows = typeof(T) == typeof(object)
                    ? JArray.FromObject(response.Dynamics() ?? new List<object>()).ToObject<List<WDExpandoObject>>().Cast<T>().ToList()
                    : response.List<T>() ?? new List<T>();
            }
            catch (Exception ex)
            {
                Info.write("post " + api, ex);
                return;
            }
            await callback(rows);
        }

        /// <summary>
        /// Posts the object as the JSON body and reads the result as T.
        /// </summary>
        public static async Task<T> post_delegate<T>(string api, object body)
        {
            var response = await ServiceRequestV2.Post(api).Json().AddDataValues(body).RequestAsync();
            return response.One<T>();
        }
    }

    /// <summary>
    /// The server's answer to an upload: its result.
    /// </summary>
    internal class App_Result
    {
        public object res { get; set; }
    }

    /// <summary>
    /// Log of the case-upload page.
    /// </summary>
    internal static class Info
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("case.upload");

        public static void write(string message, Exception ex = null)
        {
            if (ex == null) log.Info(message); else log.Error(message, ex);
        }
    }
}
