using System.Collections.Generic;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    /// <summary>
    /// The drug orders and their detail lines of one data id (appId), as the prescription-review
    /// body (IFlytekPlug.GetDrunMessage) reads them. The client holds no database of its own: the
    /// API server runs the query (CustomService routes, as IFlytekPlug.Requests reads the
    /// assistant's other bodies). Each row comes back with the review interface's field names.
    /// </summary>
    internal static class HisSqlHelper
    {
        public static List<dynamic> GetDrugMessage(string appId)
        {
            return Query("CustomService/IFlytek_GetDrugMessage", appId);
        }

        public static List<dynamic> GetDrugDetailMessage(string appId)
        {
            return Query("CustomService/IFlytek_GetDrugDetailMessage", appId);
        }

        private static List<dynamic> Query(string route, string appId)
        {
            return ServiceRequestV2.Post(route).Arg("AppId", appId)
                .RequestList<dynamic>("").GetAwaiter().GetResult();
        }
    }
}
