using System;
using System.Configuration;
using System.Text;

namespace Renneza.Service.Client
{
    /// <summary>
    /// File upload to an outside file service: the file is posted (multipart form) to {baseUrl}{service},
    /// the action named in the query; the reply text is the stored file's reference.
    /// The local setting FileUploadUrl, when given, replaces the address the caller names.
    /// </summary>
    public class WebClient
    {
        public static string UrlSetting = ConfigurationManager.AppSettings["FileUploadUrl"];

        public string BaseUrl { get; }
        public string Service { get; }
        public string Action { get; }

        public WebClient(string baseUrl, string service, string action)
        {
            BaseUrl = string.IsNullOrEmpty(UrlSetting) ? baseUrl : UrlSetting;
            Service = service;
            Action = action;
        }

        public string UploadFile(string filePath)
        {
            using (var client = new System.Net.WebClient())
            {
                var url = BaseUrl.TrimEnd('/') + "/" + Service + "?action=" + Uri.EscapeDataString(Action ?? "");
                return Encoding.UTF8.GetString(client.UploadFile(url, "POST", filePath));
            }
        }
    }
}
