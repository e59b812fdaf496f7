/*
 * Static helpers that call a remote service for ThirdIdrsBaseDept records, with no shared state
 * between calls. Insert and Update send the record's values as JSON by POST and PUT. Delete and
 * Get find a record by hospital code and department code, and Get reads one record from the reply.
 */
using System;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ThirdIdrsBaseDeptAutoApi
    {
        public static async Task Insert(ThirdIdrsBaseDept data)
        {
            await ServiceRequestV2.Post("ThirdIdrsBaseDept").Json().AddDataValues(data, true).RequestAsync();
        }

        public static async Task Update(ThirdIdrsBaseDept data)
        {
            await ServiceRequestV2.Put("ThirdIdrsBaseDept").Json().AddDataValues(data, true).RequestAsync();
        }

        /// <summary>
        /// The record is keyed by the hospitalCode and deptCode pair, sent as two named request
        /// arguments rather than as a path segment, so both codes are needed to name one
        /// department.
        /// </summary>
        public static async Task Delete(string hospitalCode,string deptCode)
        {
            await ServiceRequestV2.Delete("ThirdIdrsBaseDept").Arg("hospitalCode", hospitalCode).Arg("deptCode", deptCode).RequestAsync();
        }

        public static async Task<ThirdIdrsBaseDept> Get(string hospitalCode,string deptCode)
        {
            return (await ServiceRequestV2.Get("ThirdIdrsBaseDept").Arg("hospitalCode", hospitalCode).Arg("deptCode", deptCode).RequestAsync()).One<ThirdIdrsBaseDept>(isHis: true);
        }
    }
}
