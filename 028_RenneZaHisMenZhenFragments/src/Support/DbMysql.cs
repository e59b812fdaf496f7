using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// Queries of the calling screens' patient table, run on the API server's query service (the "/app/sql/query"
    /// service the inpatient pages run their query texts on), the rows read as T.
    /// </summary>
    public static class DbMysql
    {
        public const string QUERY_API = "/app/sql/query";

        public static async Task<List<T>> ExecuteQueryAsync<T>(string sql)
        {
            var response = await ServiceRequestV2.Post(QUERY_API).Json().Add("MoreRowsSql", sql).RequestAsync();
            return response?.List<T>();
        }
    }

    /// <summary>A row of the calling screens' patient table (msPatient), with the columns the queue count reads.</summary>
    public class MsPatient
    {
        /// <summary>Time the patient came in.</summary>
        public DateTime InTime { get; set; }

        /// <summary>Department the patient is billed to.</summary>
        public int BillToDept { get; set; }
    }
}
