/*
 * Wraps the chronic-disease registration resource at yb/chronic-disease-record in four static
 * async calls, each building one request with ServiceRequestV2 and awaiting it. Insert and Update
 * send a whole YbChronicDiseaseRecord as JSON data. Delete and Get name a record by the same five
 * query arguments: psnNo, insuType, opspDiseCode, hospitalCode and ylType. No state is kept
 * between calls.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;

using RenneZa.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class YbChronicDiseaseRecordAutoApi
    {
        /// <summary>
        /// 创建门特登记
        /// </summary>
        public static async Task Insert(YbChronicDiseaseRecord data)
        {
            // The record goes in the request body and no separate argument identifies it, so its
            // fields must already be filled in before this call.
            await ServiceRequestV2.Post("yb/chronic-disease-record").Json()
                                  .AddDataValues(data)
                                  .RequestAsync();
        }

        /// <summary>
        /// 更新门特登记
        /// </summary>
        public static async Task Update(YbChronicDiseaseRecord data)
        {
            // The request is the same as Insert's except for the PUT verb. No key is passed apart
            // from data, so the values inside data are all that pick out the stored record.
            await ServiceRequestV2.Put("yb/chronic-disease-record").Json()
                                  .AddDataValues(data)
                                  .RequestAsync();
        }

        /// <summary>
        /// 删除门特登记
        /// </summary>
        public static async Task Delete(String psnNo, String insuType, String opspDiseCode, String hospitalCode, String ylType)
        {
            // Keep these five arguments in step with Get, since together they are what identify
            // the record to remove.
            await ServiceRequestV2.Delete("yb/chronic-disease-record")
                                  .Arg("psnNo", psnNo)
                                  .Arg("insuType", insuType)
                                  .Arg("opspDiseCode", opspDiseCode)
                                  .Arg("hospitalCode", hospitalCode)
                                  .Arg("ylType", ylType)
                                  .RequestAsync();
        }

        /// <summary>
        /// 查询门特登记
        /// </summary>
        public static async Task<YbChronicDiseaseRecord> Get(String psnNo, String insuType, String opspDiseCode, String hospitalCode, String ylType)
        {
            return (await ServiceRequestV2.Get("yb/chronic-disease-record")
                                  .Arg("psnNo", psnNo)
                                  .Arg("insuType", insuType)
                                  .Arg("opspDiseCode", opspDiseCode)
                                  .Arg("hospitalCode", hospitalCode)
                                  .Arg("ylType", ylType)
                                  .RequestAsync()).One<YbChronicDiseaseRecord>();
        }
    }
}
