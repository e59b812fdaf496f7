/*
 * Fetches the server's system date with one awaited GET call and converts the single Int64 value
 * in the response into a DateTime.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Common.Converter;

namespace RenneZa.Api.V2.His.Api
{
    public class HisCommonApi
    {
        public static async Task<DateTime> GetSysDate()
        {
            var resp = await ServiceRequestV2.Get("/api/his/common/sys-date").RequestAsync();
            return JavaDateTimeConvert.ParseJavaTimeMillis(resp.One<Int64>());
        }
    }
}
