/*
 * Wraps the HisApi/YbTyGrxx01 service endpoint in four static async calls: POST inserts, PUT
 * updates, and DELETE and GET address one record by four query arguments. Each call builds a
 * fluent ServiceRequestV2 request and awaits it. No state is kept between calls, so they can run
 * in any order.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class YbTyGrxx01AutoApi
    {
        public static async Task Insert(YbTyGrxx01 data)
        {
            // The whole record is sent as the JSON body. Insert and Update differ only in the HTTP
            // verb.
            await ServiceRequestV2.Post("HisApi/YbTyGrxx01").Json().AddDataValues(data, true).RequestAsync();
        }

        public static async Task Update(YbTyGrxx01 data)
        {
            await ServiceRequestV2.Put("HisApi/YbTyGrxx01").Json().AddDataValues(data, true).RequestAsync();
        }

        public static async Task Delete(string hisRegCode,
                    string hospitalCode,
                    long medicalTypeCode,
                    int hisBusType)
        {
            // The query argument names come from nameof, so renaming a parameter also renames what
            // the service receives. The two numeric key parts are sent as their ToString text, so
            // a medicalTypeCode of 12 goes out as "12".
            await ServiceRequestV2.Delete("HisApi/YbTyGrxx01")
                                  .Arg(nameof(hisRegCode), hisRegCode)
                                  .Arg(nameof(hospitalCode), hospitalCode)
                                  .Arg(nameof(medicalTypeCode), medicalTypeCode.ToString())
                                  .Arg(nameof(hisBusType), hisBusType.ToString())
                                  .RequestAsync();
        }

        public static async Task<YbTyGrxx01> Get(string hisRegCode,
                    string hospitalCode,
                    long medicalTypeCode,
                    int hisBusType)
        {
            // Uses the same four-part key as Delete. The response's "data" member is read back as
            // a single YbTyGrxx01.
            return (await ServiceRequestV2.Get($"HisApi/YbTyGrxx01")
                                  .Arg(nameof(hisRegCode), hisRegCode)
                                  .Arg(nameof(hospitalCode), hospitalCode)
                                  .Arg(nameof(medicalTypeCode), medicalTypeCode.ToString())
                                  .Arg(nameof(hisBusType), hisBusType.ToString())
                                  .RequestAsync()).One<YbTyGrxx01>("data");
        }
    }
}
