/*
 * Wraps calls to a remote HTTP service for module data: listing modules, fetching a module's
 * parameters and reports, setting a report's default value and obtaining a snowflake id. Each
 * static method builds a request with ServiceRequestV2, awaits it and reads the response's "data"
 * field. Parameter and report rows arrive as dictionaries that DbDataConvert maps onto model
 * classes. The methods share no state, and any failure reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2;
using RenneZa.His.Common.Api.Auto;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;

namespace RenneZa.His.Common.Api
{
    public class BaseModuleApi : BaseModuleAutoApi
    {
        public static async Task<List<BaseModule>> List(Dictionary<string,object> data)
        {
            try
            {
                // Sends the caller's dictionary as the JSON body of a POST and deserializes "data"
                // directly into BaseModule objects, with no key conversion.
                return (await ServiceRequestV2.Post("/api/v1/BaseModule/List")
                    .Json()
                    .AddDataValues(data).RequestAsync()).List<BaseModule>("data");
            }
            catch (Exception)
            {
                // A bare throw rethrows with the original stack trace, so these try/catch blocks
                // leave exceptions unchanged.
                throw;
            }
        }

        /// <summary>
        /// 获取模块参数列表
        /// </summary>
        /// <param name="moduleId"></param>
        /// <param name="hospCode"></param>
        /// <returns></returns>
        public static async Task<List<BaseModuleParamsModel>> ListParams(string moduleId,string hospCode)
        {
            try
            {
                // Hospital code and module id are passed as query arguments, and each returned
                // dictionary is mapped onto BaseModuleParamsModel with '_' as the key separator.
                return DbDataConvert.ParseCameCaseList<BaseModuleParamsModel>((await ServiceRequestV2.Get("/api/v1/BaseModuleReport/ListParams")
                                                   .Arg("HOSP_CODE",hospCode)
                                                   .Arg("module_id", moduleId).RequestAsync())
                                                   .List<Dictionary<string, object>>("data"), '_');
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 查询报表集合
        /// </summary>
        /// <param name="moduleId"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static async Task<List<BaseModuleReportModel>> ListReport(string moduleId, string code)
        {
            try
            {
                // Follows the same pattern as ListParams, filtered by code and module id, and
                // yields BaseModuleReportModel rows.
                return DbDataConvert.ParseCameCaseList<BaseModuleReportModel>((await ServiceRequestV2.Get("/api/v1/BaseModuleReport/List")
                                                   .Arg("code", code)
                                                   .Arg("module_id", moduleId).RequestAsync())
                                                   .List<Dictionary<string, object>>("data"), '_');
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 设置默认值
        /// </summary>
        /// <param name="moduleId"></param>
        /// <param name="code"></param>
        /// <param name="defaultId"></param>
        /// <returns></returns>
        public static async Task SetReportDefault(string moduleId, string code,string defaultId)
        {
            try
            {
                // The JSON PUT body carries module_id, code and default_value. The response is
                // awaited but not read, so callers learn only success or an exception.
                await ServiceRequestV2.Put("/api/v1/BaseModuleReport/SetDefault")
                                   .Json()
                                   .Add("module_id", moduleId)
                                   .Add("code", code)
                                   .Add("default_value",defaultId).RequestAsync();
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 雪花id
        /// </summary>
        /// <returns></returns>
        public static async Task<string> GetSnowId()
        {
            try
            {
                // This path has no leading slash, and "data" is read as a single string id.
                var jsonObj = await ServiceRequestV2.Get("wudiapi/File/SnowId").RequestAsync();
                return jsonObj.One<string>("data");
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
