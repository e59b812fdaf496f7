/*
 * Looks up ICD-to-insurance diagnosis match rows in either direction, by ICD code or by insurance
 * code. Each lookup is one awaited GET with a single query argument.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api
{
    public class YbIcdDiagMatchApi : Auto.YbIcdDiagMatchAutoApi
    {
        public static async Task<List<YbIcdDiagMatch>> FindByIcd(string icd)
        {
            // The result is a list rather than one row, so callers receive every match the server
            // returns for the code.
            return (await ServiceRequestV2.Get("/api/yb-icd-diag-match/find-by-icd").Arg("icd", icd).RequestAsync()).List<YbIcdDiagMatch>();
        }

        public static async Task<List<YbIcdDiagMatch>> FindByYbCode(string ybCode)
        {
            return (await ServiceRequestV2.Get("/api/yb-icd-diag-match/find-by-yb-code").Arg("ybCode", ybCode).RequestAsync()).List<YbIcdDiagMatch>();
        }
    }
}
