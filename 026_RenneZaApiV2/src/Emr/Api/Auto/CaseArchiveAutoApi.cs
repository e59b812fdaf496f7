/*
 * Wraps the EMR service's CaseArchive endpoint: each method builds one request, awaits it, and
 * returns either nothing or the single record that was read.
 */
using System;
using System.Web;
using RenneZa.Emr.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    /// <summary>
    /// 表：CaseArchive  备注：病例档案 的自动化Api类
    /// </summary>
    public class CaseArchiveAutoApi
    {

        public static async System.Threading.Tasks.Task Insert(CaseArchive data)
        {

            await ServiceRequestV2.Post(CnTable.EMR_API + "/CaseArchive").Json().AddDataValues(data).RequestAsync();
        }

        public static async System.Threading.Tasks.Task Update(CaseArchive data)
        {

            await ServiceRequestV2.Put(CnTable.EMR_API + "/CaseArchive").Json().AddDataValues(data).RequestAsync();
        }

        public static async System.Threading.Tasks.Task Delete(object id)
        {

            // Delete and Get send only the id, appended to the query string.
            await ServiceRequestV2.Delete(CnTable.EMR_API + "/CaseArchive?id=" + id).RequestAsync();
        }

        public static async System.Threading.Tasks.Task<CaseArchive> Get(object id)
        {
             var resp = await ServiceRequestV2.Get(CnTable.EMR_API + "/CaseArchive?id=" + id).RequestAsync();
             // The record is read from the response under the CaseArchive key.
             return resp.One<CaseArchive>("CaseArchive", true);
        }
    }
}
