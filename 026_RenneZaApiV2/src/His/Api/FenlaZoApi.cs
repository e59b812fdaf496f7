/*
 * Wraps remote service calls as static async methods, one per endpoint name, so callers never
 * build requests themselves. Paged listings go through a `ReqV2` builder. The listing's filter
 * dictionary is merged into a JSON body, and `size` and `page` are added before `ListPageDynamics`
 * runs. Single reads use `ServiceRequestV2.Get` with named query arguments, and status updates
 * post a JSON body built from an entity or dictionary. Most results are taken from the response's
 * `Data` field. No state is kept between calls, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// Holds only static methods and no fields, so every call stands alone and nothing needs to be
    /// set up first.
    /// </summary>
    public class FenlaZoApi
    {
        /// <summary>
        /// Filter keys from `queryData` and the paging values `size` and `page` travel in one JSON
        /// body; the result is a page of dynamic rows.
        /// </summary>
        public static async Task<Paged<object>> ListPatient(Dictionary<string, object> queryData, int size, int page)
        {
            return await new ReqV2().Api("wdYb.hmiGateway.hospital.priberix.queryPatientPage").Json().AddDataValues(queryData, true, false)
                .Add("size", size, false).Add("page", page, false).ListPageDynamics();
        }

        /// <summary>
        /// Sends three named query arguments and reads the `Data` field as a typed list of upload
        /// records. `mzOrZy` is passed through as a plain int.
        /// </summary>
        public static async Task<List<YbGyPriberixUpload>> LoadPatientUpload(string hospCode, string registerId, int mzOrZy)
        {
            return (await ServiceRequestV2.Get("wdYb.hmiGateway.hospital.priberix.uploadById").Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mzOrZy", mzOrZy).RequestAsync("")).List<YbGyPriberixUpload>("Data", true);
        }

        /// <summary>
        /// 按就诊流水号取费用明细: rows of the response's Data field (null when it has none); caseKind is sent only when given
        /// (outpatient).
        /// </summary>
        public static async Task<List<object>> getCostdetailsByJzlsh(string hospCode, string jzlsh, string medapplynum, int? caseKind = null)
        {
            // The request is kept in a variable, not chained to the end, so that `caseKind` can be
            // added under a condition before sending.
            var request = ServiceRequestV2.Get("wdYb.hmiGateway.hospital.priberix.getCostdetailsByJzlsh").Arg("hospCode", hospCode).Arg("jzlsh", jzlsh).Arg("medapplynum", medapplynum);
            if (caseKind != null)
                request.Arg("caseKind", caseKind);
            var rows = (await request.RequestAsync("")).List<ExpandoObject>("Data", true);
            // A `List<ExpandoObject>` cannot be returned as a `List<object>`, because generic
            // lists are invariant in C#. The rows are therefore copied into a new list, while null
            // passes through unchanged.
            return rows == null ? null : new List<object>(rows);
        }

        /// <summary>
        /// Posts the record's values as JSON and ignores the response body, so the caller gets no
        /// count or status back.
        /// </summary>
        public static async Task UpdateStatus(YbGyPriberixUpload data)
        {
            await ServiceRequestV2.Post("wdYb.hmiGateway.hospital.priberix.updateUploadStatus").Json().AddDataValues(data, true, false).RequestAsync();
        }

        /// <summary>
        /// Same pattern as UpdateStatus, using YbGyPriberixYjUpload and its own endpoint.
        /// </summary>
        public static async Task UpdateYjStatus(YbGyPriberixYjUpload data)
        {
            await ServiceRequestV2.Post("wdYb.hmiGateway.hospital.priberix.updateUploadYjStatus").Json().AddDataValues(data, true, false).RequestAsync();
        }


        /// <summary>
        /// The method's parameter order (`hospCode`, `mdt`, `registerId`, `mzOrZy`) differs from
        /// the order the arguments are added. The arguments are named, so that order does not
        /// matter to the request.
        /// </summary>
        public static async Task<Dictionary<string, object>> GetData4001(string hospCode, int mdt, string registerId, int mzOrZy)
        {
            return (await ServiceRequestV2.Get("yb.priberix.getData4001").Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mdt", mdt).Arg("mzOrZy", mzOrZy).RequestAsync("")).One<Dictionary<string, object>>("Data", true);
        }

        /// <summary>
        /// Returns the `Data` object as an `ExpandoObject` typed `dynamic`, so callers read its
        /// fields by name at run time with no compile-time check.
        /// </summary>
        public static async Task<dynamic> GetData4101(string hospCode, int mdt, string registerId, int mzOrZy)
        {
            return (await ServiceRequestV2.Get("yb.priberix.getData4101").Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mdt", mdt).Arg("mzOrZy", mzOrZy).RequestAsync("")).One<ExpandoObject>("Data", true);
        }

        /// <summary>
        /// The 4301, 4302 and 4303 reads share one shape: `hospCode`, `registerId` and `mdt` are
        /// sent without `mzOrZy`, and `Data` is read as a dictionary.
        /// </summary>
        public static async Task<Dictionary<string, object>> GetData4301(string hospCode, int mdt, string registerId)
        {
            return (await ServiceRequestV2.Get("yb.priberix.getData4301").Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mdt", mdt).RequestAsync("")).One<Dictionary<string, object>>("Data", true);
        }

        public static async Task<Dictionary<string, object>> GetData4302(string hospCode, int mdt, string registerId)
        {
            return (await ServiceRequestV2.Get("yb.priberix.getData4302").Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mdt", mdt).RequestAsync("")).One<Dictionary<string, object>>("Data", true);
        }

        public static async Task<Dictionary<string, object>> GetData4303(string hospCode, int mdt, string registerId)
        {
            return (await ServiceRequestV2.Get("yb.priberix.getData4303").Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mdt", mdt).RequestAsync("")).One<Dictionary<string, object>>("Data", true);
        }

        /// <summary>
        /// Unlike most reads here, no `mdt` is sent, and `One()` is called without naming the
        /// `Data` field.
        /// </summary>
        public static async Task<dynamic> GetData4401(string hospCode, string registerId)
        {
            return (await ServiceRequestV2.Get("yb.priberix.getData4401").Arg("hospCode", hospCode).Arg("registerId", registerId).RequestAsync("")).One();
        }

        /// <summary>
        /// `Dynamics(false)` returns a list of dynamic rows rather than a single object as the
        /// neighbouring reads do.
        /// </summary>
        public static async Task<List<dynamic>> GetData4402(string hospCode, int mdt, string registerId)
        {
            return (await ServiceRequestV2.Get("yb.priberix.getData4402").Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mdt", mdt).RequestAsync("")).Dynamics(false);
        }

        public static async Task<Dictionary<string, object>> GetData4403(string hospCode, int mdt, string registerId)
        {
            return (await ServiceRequestV2.Get("yb.priberix.getData4403").Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mdt", mdt).RequestAsync("")).One<Dictionary<string, object>>("Data", true);
        }

        /// <summary>
        /// 4501 and 4502 add `mzOrZy` to the 4402 argument set and also return dynamic lists.
        /// </summary>
        public static async Task<List<dynamic>> GetData4501(string hospCode, int mdt, string registerId,int mzOrZy)
        {
            return (await ServiceRequestV2.Get("yb.priberix.getData4501").Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mdt", mdt).Arg("mzOrZy",mzOrZy).RequestAsync("")).Dynamics(false);
        }

        public static async Task<List<dynamic>> GetData4502(string hospCode, int mdt, string registerId,int mzOrZy)
        {
            return (await ServiceRequestV2.Get("yb.priberix.getData4502").Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mdt", mdt).Arg("mzOrZy", mzOrZy).RequestAsync("")).Dynamics(false);
        }

        /// <summary>
        /// Sends `mdt` like 4301, but reads the result with the parameterless `One()` as 4401 does.
        /// </summary>
        public static async Task<dynamic> GetData4701(string hospCode, int mdt, string registerId)
        {
            return (await ServiceRequestV2.Get("yb.priberix.getData4701").Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mdt", mdt).RequestAsync("")).One();
        }

        /// <summary>
        /// The 4801 and 4802 reads follow the same shape as 4301.
        /// </summary>
        public static async Task<Dictionary<string, object>> GetData4801(string hospCode, int mdt, string registerId)
        {
            return (await ServiceRequestV2.Get("yb.priberix.getData4801").Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mdt", mdt).RequestAsync("")).One<Dictionary<string, object>>("Data", true);
        }

        public static async Task<Dictionary<string, object>> GetData4802(string hospCode, int mdt, string registerId)
        {
            return (await ServiceRequestV2.Get("yb.priberix.getData4802").Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mdt", mdt).RequestAsync("")).One<Dictionary<string, object>>("Data", true);
        }


        /// <summary>
        /// Opens the group for the `ykPanCun` endpoints. This listing is paged the same way as
        /// `ListPatient`.
        /// </summary>
        public static async Task<Paged<object>> ListYbUploadPanDianInfo(Dictionary<string, object> data, int size, int page)
        {
            return await new ReqV2().Api("wdYb.hmiGateway.hospital.priberix.ykPanCun.loadUploadPage").Json().AddDataValues(data, true, false)
                .Add("size", size, false).Add("page", page, false).ListPageDynamics();
        }

        /// <summary>
        /// The int is read from the response's `Data` field through `RequestOne&lt;int&gt;`, unlike
        /// `UpdateStatus`, which returns nothing.
        /// </summary>
        public static async Task<int> UpdatePanCunStatus(YbGyPriberixYkPanCunUpload data)
        {
            return await ServiceRequestV2.Post("wdYb.hmiGateway.hospital.priberix.ykPanCun.updateStatus").Json().AddDataValues(data, true, false).RequestOne<int>("Data");
        }

        /// <summary>
        /// Takes the same record type as `UpdatePanCunStatus` but posts to the `changeStatus`
        /// endpoint instead of `updateStatus`.
        /// </summary>
        public static async Task<int> UpdatePanCunChangeStatus(YbGyPriberixYkPanCunUpload data)
        {
            return await ServiceRequestV2.Post("wdYb.hmiGateway.hospital.priberix.ykPanCun.changeStatus").Json().AddDataValues(data, true, false).RequestOne<int>("Data");
        }

        /// <summary>
        /// Info and detail listings for `ykCaiGou` are separate paged endpoints, each taking its
        /// own filter dictionary.
        /// </summary>
        public static async Task<Paged<object>> ListYbUploadCaiGouInfo(Dictionary<string, object> data, int size, int page)
        {
            return await new ReqV2().Api("wdYb.hmiGateway.hospital.priberix.ykCaiGou.loadInfoPage").Json().AddDataValues(data, true, false)
                .Add("size", size, false).Add("page", page, false).ListPageDynamics();
        }

        public static async Task<Paged<object>> ListYbUploadCaiGouDetail(Dictionary<string, object> data, int size, int page)
        {
            return await new ReqV2().Api("wdYb.hmiGateway.hospital.priberix.ykCaiGou.loadDetailPage").Json().AddDataValues(data, true, false)
                .Add("size", size, false).Add("page", page, false).ListPageDynamics();
        }
        /// <summary>
        /// Takes a loose dictionary, while the detail updates take YbGyPriberixYkCgItemUpload, so the
        /// field names here are not checked at compile time.
        /// </summary>
        public static async Task<int> UpdateCaiGouStatus(Dictionary<string, object> data)
        {
            return await ServiceRequestV2.Post("wdYb.hmiGateway.hospital.priberix.ykCaiGou.updateInfoStatus").Json().AddDataValues(data, true, false).RequestOne<int>("Data");
        }

        /// <summary>
        /// Posts a typed detail record. The int result comes from `Data`, as in the `ykPanCun`
        /// updates.
        /// </summary>
        public static async Task<int> UpdateCaiGouDetailStatus(YbGyPriberixYkCgItemUpload data)
        {
            return await ServiceRequestV2.Post("wdYb.hmiGateway.hospital.priberix.ykCaiGou.updateDetailStatus").Json().AddDataValues(data, true, false).RequestOne<int>("Data");
        }

        /// <summary>
        /// Same record type as `UpdateCaiGouDetailStatus`, sent to the `updateDetailChangeStatus`
        /// endpoint.
        /// </summary>
        public static async Task<int> UpdateCaiGouDetailChangeStatus(YbGyPriberixYkCgItemUpload data)
        {
            return await ServiceRequestV2.Post("wdYb.hmiGateway.hospital.priberix.ykCaiGou.updateDetailChangeStatus").Json().AddDataValues(data, true, false).RequestOne<int>("Data");
        }

        /// <summary>
        /// Patient-level listing for `ykXiaoShou`. The item listing below it shares the paging
        /// pattern.
        /// </summary>
        public static async Task<Paged<object>> ListYbUploadXiaoShouPatient(Dictionary<string, object> data, int size, int page)
        {
            return await new ReqV2().Api("wdYb.hmiGateway.hospital.priberix.ykXiaoShou.loadPatientPage").Json().AddDataValues(data, true, false)
                .Add("size", size, false).Add("page", page, false).ListPageDynamics();
        }

        public static async Task<Paged<object>> ListYbUploadPatientXiaoShouDetail(Dictionary<string, object> data, int size, int page)
        {
            return await new ReqV2().Api("wdYb.hmiGateway.hospital.priberix.ykXiaoShou.loadPatientItemPage").Json().AddDataValues(data, true, false)
                .Add("size", size, false).Add("page", page, false).ListPageDynamics();
        }
        /// <summary>
        /// Not paged: `RequestList` returns the whole list for the given filter, with no `size` or
        /// `page` added.
        /// </summary>
        public static async Task<List<dynamic>> ListYbUploadXiaoShouTracingCode(Dictionary<string, object> data)
        {
            return (await new ReqV2().Api("wdYb.hmiGateway.hospital.priberix.ykXiaoShou.loadPatientItemTracingCodeList").Json().AddDataValues(data, true, false)
                .RequestList());
        }
        /// <summary>
        /// Built with `ReqV2` rather than `ServiceRequestV2.Post` as the earlier updates are. It
        /// still reads an int from `Data`.
        /// </summary>
        public static async Task<int> UpdatePatientXiaoShouStatus(Dictionary<string, object> data)
        {
            return await new ReqV2().Api("wdYb.hmiGateway.hospital.priberix.ykXiaoShou.updatePatientItemStatus").Json().AddDataValues(data, true, false).RequestOne<int>("Data");
        }

        /// <summary>
        /// This update and the change-status one below read `Data` as a string, not an int, so
        /// callers must handle a textual result.
        /// </summary>
        public static async Task<string> UpdateXiaoShouStatus(Dictionary<string, object> data)
        {
            return await new ReqV2().Api("wdYb.hmiGateway.hospital.priberix.ykXiaoShou.updateItemStatus").Json().AddDataValues(data, true, false).RequestOne<string>("Data");
        }

        public static async Task<string> UpdateXiaoShouChangeStatus(Dictionary<string, object> data)
        {
            return await new ReqV2().Api("wdYb.hmiGateway.hospital.priberix.ykXiaoShou.updateItemChangeStatus").Json().AddDataValues(data, true, false).RequestOne<string>("Data");
        }
    }
}
