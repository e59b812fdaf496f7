/*
 * Event data carrying a success flag and a service response, set by the constructor and still
 * publicly writable.
 */
using System;

namespace Renneza.Service.Client
{
    public class LoadedEventV2:EventArgs
    {
        public ServiceResponseV2 Response { get; set; }
        public bool Success { get; set; }

        public LoadedEventV2(bool success, ServiceResponseV2 response)
        {
            this.Success = success;
            this.Response = response;
        }
    }
}
