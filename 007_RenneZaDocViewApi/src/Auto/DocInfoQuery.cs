using System.Collections.Generic;
using Renneza.Service.Client;

namespace RenneZa.DocView.Api.Auto
{
    /// <summary>
    /// Filter of the document queries (DocInfoListAutoApi): field name to value, sent as given.
    /// </summary>
    public class PatientQuery : Dictionary<string, object>
    {
    }

    /// <summary>
    /// Answer of the document queries: the "data" object as the server sent it, field name to value.
    /// </summary>
    public class QueryInfo : Dictionary<string, object>
    {
    }

    public static class PatientQueryExtensions
    {
        /// <summary>
        /// Adds the filter's fields to the request body, leaving out empty ones.
        /// </summary>
        public static ServiceRequestV2 AddFilter(this ServiceRequestV2 request, PatientQuery filter)
        {
            return filter == null ? request : request.AddDataValues(filter, true);
        }
    }
}
