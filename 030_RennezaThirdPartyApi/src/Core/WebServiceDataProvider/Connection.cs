using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Web.Services.Description;

namespace RenneZa.ThirdParty.Api.Core.WebServiceDataProvider
{
    /// <summary>
    /// A SOAP service reached by its address: reads the service description (WSDL) and hands out
    /// commands for its web methods.
    /// </summary>
    public class Connection
    {
        private static readonly Dictionary<string, ServiceDescription> descriptionCache = new Dictionary<string, ServiceDescription>();
        private static readonly Dictionary<string, Assembly> proxyCache = new Dictionary<string, Assembly>();
        private static readonly object cacheLock = new object();

        private readonly bool useCache;

        /// <param name="url">Address of the service; "?wsdl" is added to read its description.</param>
        /// <param name="useCache">Keep the description and the built client per address for the
        /// life of the process, so later connections to it skip both steps.</param>
        public Connection(string url, bool useCache)
        {
            Url = url;
            this.useCache = useCache;
            if (useCache)
            {
                lock (cacheLock)
                {
                    descriptionCache.TryGetValue(ServiceUrl, out ServiceDescription cached);
                    ServiceDescription = cached;
                }
            }
        }

        public string Url { get; private set; }

        /// <summary>
        /// The address the calls are sent to: the url without a trailing "?wsdl".
        /// </summary>
        public string ServiceUrl
        {
            get
            {
                int index = Url.IndexOf("?wsdl", StringComparison.OrdinalIgnoreCase);
                return index >= 0 ? Url.Substring(0, index) : Url;
            }
        }

        public ServiceDescription ServiceDescription { get; private set; }

        /// <summary>
        /// Downloads and reads the service description.
        /// </summary>
        public void LoadServiceDescription()
        {
            using (var client = new WebClient())
            using (Stream stream = client.OpenRead(ServiceUrl + "?wsdl"))
            {
                ServiceDescription = ServiceDescription.Read(stream);
            }
            if (useCache)
            {
                lock (cacheLock)
                {
                    descriptionCache[ServiceUrl] = ServiceDescription;
                }
            }
        }

        /// <summary>
        /// A command for one web method. <paramref name="methodName"/> names the method; when it is
        /// empty or the service has no such method, <paramref name="serviceName"/> is taken as the
        /// method name. <paramref name="serviceName"/> also picks the client class of that name
        /// where the description holds several.
        /// </summary>
        public MethodCommand GetMethodCommand(string serviceName, string methodName)
        {
            return new MethodCommand(this, serviceName, methodName);
        }

        internal Assembly GetCachedProxy()
        {
            if (!useCache)
            {
                return null;
            }
            lock (cacheLock)
            {
                proxyCache.TryGetValue(ServiceUrl, out Assembly assembly);
                return assembly;
            }
        }

        internal void CacheProxy(Assembly assembly)
        {
            if (useCache)
            {
                lock (cacheLock)
                {
                    proxyCache[ServiceUrl] = assembly;
                }
            }
        }
    }
}
