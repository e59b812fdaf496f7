/*
 * Static helpers send create, update, delete and read requests for a patient department entry and
 * exit record to a remote service through the ServiceRequestV2 builder. Insert and Update send the
 * record as a JSON body to one path. Delete and Get append the id to a second path, and Get
 * extracts a single record from the response.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class PatientDeptOpRecAutoApi
    {
        /// <summary>
        /// 新增数据
        /// </summary>
        /// <param name="data"></param>
        public static async Task Insert(PatientDeptOpRec data)
        {
            // The record's values are attached as a JSON body, and the call is awaited, but its
            // response is never read.
            await ServiceRequestV2.Post("<unreadable 1>")
                .Json()
                .AddDataValues(data)
                .RequestAsync();
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="data"></param>
        public static async Task Update(PatientDeptOpRec data)
        {
            await ServiceRequestV2.Put("<unreadable 1>")
                .Json()
                .AddDataValues(data)
                .RequestAsync();
        }


        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="id"></param>
        public static async Task Delete(object id)
        {
            // With a null id, ?. yields null and the concatenation leaves only the path prefix, so
            // the request targets the bare path.
            await ServiceRequestV2.Delete("<unreadable 2>" + id?.ToString())
                .RequestAsync();
        }


        /// <summary>
        /// 获取病人科室入出记录
        /// </summary>
        public static async Task<PatientDeptOpRec> Get(object id)
        {
            ResponseEntityV2 resp = await ServiceRequestV2.Get("<unreadable 2>" + id?.ToString())
                .RequestAsync();
            // Takes one record from the response under a fixed key and returns it unchecked.
            var data = resp.One<PatientDeptOpRec>("<unreadable 5>");
            return data;
        }
    }
}
