using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.IDRS
{
    /// <summary>
    /// The record refresh of the e-prescription rows (EmrPrescribeInfoFgmVM): the API server's route, given by the caller,
    /// refreshes the record of the named database that the keys choose; the reply body goes back as text for His.ApiResult.
    /// </summary>
    public static class ThirdIdrsTestApi
    {
        public static Task<string> RefreshRecord(string dbName, Dictionary<string, object> keys, string route)
        {
            return Task.Run(() => ServiceRequestV2.Post(route).Arg("dbName", dbName).Args(keys).Request("", false).ServiceResult);
        }
    }

    /// <summary>
    /// The record database the refresh names. No setting holds it: the name is this build's own choice.
    /// </summary>
    internal static class Db
    {
        internal static string dbName = "IDRS";
    }
}
