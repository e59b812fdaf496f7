// 此文件由程序生成，不可轻易更改

using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    /// <summary>
    /// Static wrappers that send create, update, delete and read requests for CaseType records to
    /// the wudiemr/api/CaseType endpoint; a record is addressed by the pair patientId and dirId.
    /// </summary>
    public class CaseTypeAutoApi
    {
         public static async Task Insert(CaseType data)
         {
              // Insert and Update differ only in the HTTP verb: POST here, PUT in Update, both
              // carrying the record's values with Json() set.
              await  ServiceRequestV2.Post("wudiemr/api/CaseType")
                        .Json()
                        .AddDataValues(data)
                        .RequestAsync();
         }

         public static async Task Update(CaseType data)
         {
              await  ServiceRequestV2.Put("wudiemr/api/CaseType")
                        .Json()
                        .AddDataValues(data)
                        .RequestAsync();
         }

         public static async Task Delete(Int64 patientId, Int32 dirId)
         {
              // Both key parts go as named arguments, converted to strings, so patientId 12 and
              // dirId 3 are sent as "12" and "3".
              await ServiceRequestV2.Delete("wudiemr/api/CaseType")
                        .Arg("patientId", patientId.ToString())
                        .Arg("dirId", dirId.ToString())
                        .RequestAsync();
         }

        public static async Task<RenneZa.Emr.Models.Db.CaseType> Get(Int64 patientId, Int32 dirId)
        {
            return (await ServiceRequestV2.Get("wudiemr/api/CaseType")
                    .Arg("patientId", patientId.ToString())
                    .Arg("dirId", dirId.ToString())
                    .RequestAsync())
                    .One<RenneZa.Emr.Models.Db.CaseType>(ResponseKeys.Data, true);
        }
    }
}
