/*
 * Wraps the service calls for a baby's temperature sheet as static async methods. Each method
 * builds a request to a NetRequestUrl endpoint, adds the patient and baby ids, awaits the response
 * and maps it. ListDate uses GET arguments. ListTest and ListBabyTest POST the same fields,
 * including the hospital code and a time range, to different endpoints, and read their "list"
 * results differently. Save posts a whole sheet as JSON. The methods share no state, so they can
 * be called in any order.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// 婴儿 体温单
    /// </summary>
    public class BabyTemperatureSheetApi : BabyTemperatureSheetAutoApi
    {
        /// <summary>
        /// 获取所有的测量日期
        /// </summary>
        /// <param name="patientId">病人Id</param>
        /// <returns>日期列表</returns>
        public static async Task<List<dynamic>> ListDate(long patientId, int babyId)
        {
            // The ids are sent as GET arguments, so they are converted to strings first.
            var response = await ServiceRequestV2.Get(NetRequestUrl.get_list_baby_date)
                .Arg(ColumnName.PATIENT_ID, patientId.ToString())
                .Arg(ColumnName.BABY_ID, babyId.ToString())
                .RequestAsync();
            // The raw rows are returned as dynamics because no model type is fixed for the date
            // list.
            return response.Dynamics();
        }

        /// <summary>
        /// 获取测试数据
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="patientId"></param>
        /// <param name="babyId"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static async Task<List<BabyBtModel>> ListTest(string hospCode, long patientId, int babyId, DateTime begin, DateTime end)
        {
            // The values keep their CLR types here (long, int, DateTime) rather than being turned
            // into strings.
            var response = await ServiceRequestV2.Post(NetRequestUrl.list_baby_test)
                .AddDataValues(new Dictionary<string, object>()
                {
                    {ColumnName.HOSP_CODE,hospCode},
                    {ColumnName.PATIENT_ID,patientId},
                    {ColumnName.BABY_ID,babyId},
                    {ColumnName.ENTRY_TIME,begin},
                    {ColumnName.END_TIME,end},
                })
                .RequestAsync();
            // The "list" entry is mapped straight onto BabyBtModel.
            return response.List<BabyBtModel>("list");
        }

        /// <summary>
        /// Takes the same arguments as ListTest but posts them to a different endpoint.
        /// </summary>
        public static async Task<List<BabyBtModel>> ListBabyTest(string hospCode, long patientId, int babyId, DateTime begin, DateTime end)
        {
            // The begin and end times of the range go out under the ENTRY_TIME and END_TIME keys.
            var response = await ServiceRequestV2.Post(NetRequestUrl.list_baby_ts)
               .AddDataValues(new Dictionary<string, object>()
               {
                    {ColumnName.HOSP_CODE,hospCode},
                    {ColumnName.PATIENT_ID,patientId},
                    {ColumnName.BABY_ID,babyId},
                    {ColumnName.ENTRY_TIME,begin},
                    {ColumnName.END_TIME,end},
               })
               .RequestAsync();
            // The rows are first read as plain dictionaries, and ParseCameCaseList then maps their
            // keys onto BabyBtModel.
            return DbDataConvert.ParseCameCaseList<BabyBtModel>(response.List<Dictionary<string, object>>("list"));
        }

        /// <summary>
        /// 保存病人体温单数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Save(BabyTemperatureSheet data)
        {
            // Json() is set before the data is added, so the sheet object is sent as a JSON body.
            // The response is awaited but not read, so the caller gets no result back.
            var response = await ServiceRequestV2.Post(NetRequestUrl.post_baby_ts_save)
               .Json()
               .AddDataValues(data)
               .RequestAsync();
        }
    }
}
