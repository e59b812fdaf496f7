/*
 * Static wrappers that call the report service through ServiceRequestV2 and turn each response
 * into report entities or strings. Each method builds one request from an endpoint constant in
 * Text, sends it, and reads its result from the response's Json_Page_Records field. FindByCode
 * gives an awaitable form of the blocking FindByCodeSync by running it on the thread pool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Common.Api.Auto;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.Common.Api
{
    public class BaseReportApi : BaseReportAutoApi
    {

        public static async Task<List<BaseReport>> List(Dictionary<string, object> queryData)
        {

            // Filters travel in the JSON body of a POST rather than as query arguments, and the
            // returned list is read from the Json_Page_Records field.
            return (await ServiceRequestV2.Post(Text.BaseReport_List)
                .Json().AddDataValues(queryData).RequestAsync())
                .List<BaseReport>(Text.Json_Page_Records);

        }

        public static async Task<BaseReport> FindByCode(string hospCode, string code)
        {

            // Moves the blocking request onto the thread pool, so an awaiting caller's thread is
            // not held while the call runs.
            return await Task.Run(() =>
            {

                return FindByCodeSync(hospCode, code);

            });

        }

        public static BaseReport FindByCodeSync(string hospCode, string code)
        {

            // Uses the synchronous Request, so the calling thread waits for the reply; one entity
            // is taken from the Json_Page_Records field.
            return (
                ServiceRequestV2.Get(Text.BaseReport_FindByCode)
                .Arg(Text.hospCode, hospCode)
                .Arg(Text.code, code)
                .Request())
                .ResponseEntity
                .One<BaseReport>(Text.Json_Page_Records)
              ;

        }








        /// <summary>
        /// 根据报表ID获取脚本
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetScript(long id)
        {

            // The id is appended straight onto the endpoint path instead of being sent as a query
            // argument.
            return (
                ServiceRequestV2.Get(Text.BaseReport_FindScriptById + id)
                .Request())
                .ResponseEntity
                .One<string>(Text.Json_Page_Records)
              ;

        }


        public static async Task<List<BaseReport>> ListByIdCode(long id, string code)
        {

            // The argument names here are literal strings rather than Text constants, and id is
            // sent as its decimal text.
            return (await
                ServiceRequestV2.Get(Text.BaseReport_ListById)
                .Arg("id", id.ToString())
                .Arg("code", code)
                .RequestAsync())
                .List<BaseReport>(Text.Json_Page_Records)
              ;

        }


        public static string GetContent(string hospCode, string code)
        {
            // Same request shape as FindByCodeSync, but the records field is read as a plain
            // string.
            return (
                ServiceRequestV2.Get(Text.BaseReport_GetContent)
                .Arg(Text.hospCode, hospCode)
                .Arg(Text.code, code)
                .Request())
                .ResponseEntity
                .One<string>(Text.Json_Page_Records)
              ;

        }









    }
}
