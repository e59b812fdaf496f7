/*
 * Adds patient nursing sheet calls on top of the inherited API: listing a patient's sheets by
 * type, paging with free-form filters, saving, and signing or unsigning. Each method sends one
 * request to a nursing.patientnusingsheet route and returns the parsed data or nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.Api.V2.Emr.Api.Auto;

namespace RenneZa.Api.V2.Emr.Api
{
    //@@NoAuto
    public class PatientNursingSheetApi : PatientNursingSheetAutoApi
    {
        /// <summary>
        /// 获取病人最新表单
        /// </summary>
        /// <param name="patientId"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static async Task<List<PatientNursingSheet>> List(long patientId, int type)
        {
            // Both values go as string query arguments made by concatenating with an empty string,
            // so patientId 42 and type 3 are sent as "42" and "3".
            var resp = await ServiceRequestV2.Get("nursing.patientnusingsheet.list")
                 .Arg("patientId", patientId + "").Arg("type", type + "")
                 .RequestAsync();
            return resp.List<PatientNursingSheet>("data", true);

        }

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="queryData"></param>
        /// <param name="size"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public static async Task<Paged<PatientNursingSheet>> ListByPage(Dictionary<string, object> queryData, int size, int page)
        {
            // Uses ReqV2 instead of ServiceRequestV2; the filter entries, size and page travel
            // together in one JSON body, and ListPage parses the reply into a Paged result.
            var page1 = await new ReqV2().Api("nursing.patientnusingsheet.listByPage")
                .Json()
                .AddDataValues(queryData)
                .Add("size", size)
                .Add("page", page)
                .ListPage<PatientNursingSheet>();
            return page1;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Save(PatientNursingSheet data)
        {
            // POSTs the whole sheet as JSON to the save route.
            await ServiceRequestV2.Post("nursing.patientnusingsheet.save")
                .Json()
                .AddDataValues(data)
                .RequestAsync();
        }
        /// <summary>
        /// 签名或取消签名
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isCancel"></param>
        /// <returns></returns>
        public static async Task Sign(long id, bool isCancel = false)
        {
            // isCancel is sent as the string "1" or "0", so the default call signs and passing
            // true cancels the signature.
            await ServiceRequestV2.Post("nursing.patientnusingsheet.sign")
                .Json()
                .Add("id", id)
                .Add("isCancel", isCancel ? "1" : "0")
                .RequestAsync();
        }
    }
}
