/*
 * Wraps remote service calls for baby nursing-sheet medication records, keyed by patient and baby
 * ids. List fetches the records for one baby, Save posts a whole record as JSON data values, and
 * Sign posts a record id with an apply-or-cancel type. The responses of Save and Sign are awaited
 * but not inspected.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    public class BabyNursingSheetApi : BabyNursingSheetAutoApi
    {
        public async static Task<List<BabyNursingSheet>> List(long patientId, int babyId)
        {
            var ret = await Renneza.Service.Client.ServiceRequestV2.Get("护理单药品记录列表.ByPatIdBabyId")
                .Arg("patientId", patientId.ToString())
                        .Arg("babyId", babyId.ToString())
                .RequestAsync();

            // The typed list is read from the response's "babyNursingSheets" entry.
            return ret.List<BabyNursingSheet>("babyNursingSheets", true);
        }

        public async static Task Save(BabyNursingSheet data)
        {
            var ret = await Renneza.Service.Client.ServiceRequestV2.Post("护理单药品记录保存")
                .Json()
                .AddDataValues(data)
                .RequestAsync();
        }

        /// <summary>
        /// 签名.推送执行
        /// </summary>
        /// <param name="cancel">取消执行</param>
        public async static Task Sign(long id, bool cancel)
        {
            var ret = await Renneza.Service.Client.ServiceRequestV2.Post("护理单药品记录(多胎)签名推送执.BySign")
                .Json()
                .Add("id", id)
                .Add("type", cancel ? "Cancel" : "Apply")
                .RequestAsync();
        }
    }
}
