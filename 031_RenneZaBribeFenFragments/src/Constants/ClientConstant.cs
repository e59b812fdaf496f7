using System.Reflection;

namespace RenneZa.BribeFen
{
    /// <summary>
    /// What the data-work tool's own login sends: the client's version and the paths of the
    /// server's services.
    /// </summary>
    public static class ClientConstant
    {
        /// <summary>
        /// The running program's version, sent as the login's platform.
        /// </summary>
        public static readonly string ServiceVersion = (Assembly.GetEntryAssembly() ?? typeof(ClientConstant).Assembly).GetName().Version.ToString();

        /// <summary>
        /// Path on the API server under which a service's routes lie: "his", the server the client
        /// is set to, answers at its root (as RenneZa.Common.Const.Const_Api_Services_His);
        /// another service at "/" + its name.
        /// </summary>
        public static string GetServiceBaseUrl(string serviceName)
        {
            return "his".Equals(serviceName) ? RenneZa.Common.Const.Const_Api_Services_His.TrimEnd('/') : "/" + serviceName;
        }
    }
}
