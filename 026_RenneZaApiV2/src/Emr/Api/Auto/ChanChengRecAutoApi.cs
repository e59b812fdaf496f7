// 此文件由程序生成，不可轻易更改

using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    /// <summary>
    /// Same request wrappers for ChanChengRec, but a record is addressed by a single id placed in
    /// the URL path rather than by named arguments.
    /// </summary>
    public class ChanChengRecAutoApi
    {
         public static async Task Insert(ChanChengRec data)
         {
              await  ServiceRequestV2.Post("wudiemr/api/ChanChengRec")
                        .Json()
                        .AddDataValues(data)
                        .RequestAsync();
         }

         public static async Task Update(ChanChengRec data)
         {
              await  ServiceRequestV2.Put("wudiemr/api/ChanChengRec")
                        .Json()
                        .AddDataValues(data)
                        .RequestAsync();
         }

         public static async Task Delete(Object id)
         {
              // With a null id, id?.ToString() gives null and the concatenation leaves the path
              // ending in "ChanChengRec/"; an id of 42 gives "wudiemr/api/ChanChengRec/42".
              await ServiceRequestV2.Delete("wudiemr/api/ChanChengRec/" + id?.ToString())
                        .RequestAsync();
         }

        public static async Task<RenneZa.Emr.Models.Db.ChanChengRec> Get(Object id)
        {
            // The response's Data entry is read as one ChanChengRec, as in the CaseType Get.
            return (await ServiceRequestV2.Get("wudiemr/api/ChanChengRec/" + id?.ToString())
                    .RequestAsync())
                    .One<RenneZa.Emr.Models.Db.ChanChengRec>(ResponseKeys.Data, true);
        }
    }
}
