/*
 * Wraps the server's PatientCaseInfo routes for case records (病案) as static async methods, so
 * callers get typed objects, dynamic rows or paged results without building requests themselves.
 * Each method sends exactly one request, either directly or by delegating to another method here,
 * and converts the response; nothing is kept between calls. Paged queries go through ReqV2 and
 * return Paged<dynamic>. Each plain-list twin calls its paged partner with size 1000000 and page 0
 * and keeps only DataList. The OnlyCase/OnlyYb variants write a filter key into the caller's
 * dictionary before delegating to the general query, so that dictionary comes back changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Pacs.Models.Db;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using Newtonsoft.Json;
using RenneZa.Api.V2.Emr.Api.Auto;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// Adds hand-written queries on top of PatientCaseInfoAutoApi. Every member here is static, so
    /// callers use the class name and never need an instance.
    /// </summary>
    public class PatientCaseInfoApi : PatientCaseInfoAutoApi
    {
        /// <summary>
        /// 分页查询病案
        /// </summary>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListByPage(Dictionary<string, object> queryData, int size, int page)
        {

            // Sends the caller's filters plus size and page as a JSON body and returns one page of
            // dynamic rows wrapped in Paged, which carries DataList and the paging data.
            return await new ReqV2().Api("/Api/PatientCaseInfo/ListByPage").Json().AddDataValues(queryData).Add("size", size).Add("page", page).ListPageDynamics();
        }
        /// <summary>
        /// 查询统计N04-1质控情况
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListN041(Dictionary<string, object> queryData)
        {
            // Fetches the whole N04-1 result in one call by asking the paged query for page 0 with
            // size 1000000, then drops the paging wrapper. Rows past that size would not be
            // fetched.
            return (await ListN041ByPage(queryData, 1000000, 0)).DataList;
        }
        /// <summary>
        /// 查询统计N04-1质控分页数据
        /// </summary>
        /// <param name="queryData"></param>
        /// <param name="size"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListN041ByPage(Dictionary<string, object> queryData, int size, int page)
        {
            // The route spells the code with a hyphen (ListN04-1ByPage) while the method name
            // drops it. The path must match the server route exactly, so keep the hyphen when
            // editing.
            return await new ReqV2().Api("/Api/PatientCaseInfo/ListN04-1ByPage").Json().AddDataValues(queryData).Add("size", size).Add("page", page).ListPageDynamics();
        }
        /// <summary>
        ///  查询统计N04-2质控情况
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListN042(Dictionary<string, object> queryData)
        {
            // Same single-page shortcut as ListN041: page 0, size 1000000, only DataList is
            // returned.
            return (await ListN042ByPage(queryData, 1000000, 0)).DataList;
        }
        /// <summary>
        ///  查询统计N04-2质控分页数据
        /// </summary>
        /// <param name="queryData"></param>
        /// <param name="size"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListN042ByPage(Dictionary<string, object> queryData, int size, int page)
        {

            // Paged N04-2 query. It is built the same way as the N04-1 one, apart from the route.
            return await new ReqV2().Api("/Api/PatientCaseInfo/ListN04-2ByPage").Json().AddDataValues(queryData).Add("size", size).Add("page", page).ListPageDynamics();
        }
        /// <summary>
        ///  查询统计N04-3质控情况
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListN043(Dictionary<string, object> queryData)
        {
            // Same single-page shortcut for N04-3, so the size 1000000 cap applies here too.
            return (await ListN043ByPage(queryData, 1000000, 0)).DataList;
        }
        /// <summary>
        ///  查询统计N04-3质控分页数据
        /// </summary>
        /// <param name="queryData"></param>
        /// <param name="size"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListN043ByPage(Dictionary<string, object> queryData, int size, int page)
        {
            // Paged N04-3 query against the hyphenated ListN04-3ByPage route.
            return await new ReqV2().Api("/Api/PatientCaseInfo/ListN04-3ByPage").Json().AddDataValues(queryData).Add("size", size).Add("page", page).ListPageDynamics();
        }
        /// <summary>
        ///  查询出院诊断统计情况
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListPatientChuYuanDiag(Dictionary<string, object> queryData)
        {
            // Non-paged POST with no size or page: every filter comes from queryData, and the
            // response is turned straight into dynamic rows. The OnlyCase and OnlyYb variants
            // below both end here.
            return (await ServiceRequestV2.Post("/Api/PatientCaseInfo/ListPatientChuYuanDiag").Json().AddDataValues(queryData).RequestAsync()).Dynamics();
        }
        /// <summary>
        /// 仅病案
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListPatientChuYuanDiagOnlyCase(Dictionary<string, object> queryData)
        {
            // Sets diagSouce to "his" directly in the caller's dictionary, replacing any earlier
            // value. A dictionary reused for a later query still carries this filter.
            queryData["diagSouce"] = "his";
            return await ListPatientChuYuanDiag(queryData);
        }
        /// <summary>
        /// 仅医保
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListPatientChuYuanDiagOnlyYb(Dictionary<string, object> queryData)
        {
            // Writes diagType = "his" into the caller's dictionary, the same key and value
            // FindPatientSurgeryOnlyYb sends for its insurance-only lookup, then runs the general
            // diagnosis query. The caller's dictionary keeps the key afterwards.
            queryData["diagType"] = "his";
            return await ListPatientChuYuanDiag(queryData);
           
        }
        /// <summary>
        /// 统计手术情况
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListSurgery(Dictionary<string, object> queryData)
        {
            // General surgery statistics POST. ListSurgeryOnlyCase and FindPatientSurgeryOnlyYb
            // both funnel into this call with an extra key set.
            return (await ServiceRequestV2.Post("/Api/PatientCaseInfo/ListSurgery").Json().AddDataValues(queryData).RequestAsync()).Dynamics();
        }
        /// <summary>
        /// 仅病案
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListSurgeryOnlyCase(Dictionary<string, object> queryData)
        {
            // Like the diagnosis variant, this stores diagSouce = "his" in the caller's own
            // dictionary before delegating, so the change outlives the call.
            queryData["diagSouce"] = "his";
            return await ListSurgery(queryData);
        }

        /// <summary>
        /// 统计院感
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListHqmsSurgery(Dictionary<string, object> queryData)
        {
            
            // Posts to the same ListHQMS route as ListHQMSByPage but adds no size or page, and
            // reads the response directly as dynamic rows instead of a Paged result.
            return (await ServiceRequestV2.Post("/Api/PatientCaseInfo/ListHQMS").Json().AddDataValues(queryData).RequestAsync()).Dynamics();
        }
        /// <summary>
        /// 查询患者医保手术信息
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="patientCode"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> FindPatientSurgeryOnlyYb(string hospCode, string patientCode)
        {
            // Builds a fresh dictionary, so unlike the OnlyCase/OnlyYb variants nothing the caller
            // owns is changed. hospCode and patientCode pass through as given, and diagType is
            // fixed to "his".
            return await PatientCaseInfoApi.ListSurgery(new Dictionary<string, object>()
            {
                { "hospCode",hospCode},
                { "patientCode",patientCode},
                { "diagType", "his"},
            });
        }
        /// <summary>
        /// 查询费用明细
        /// </summary>
        /// <returns></returns>
        public static async Task<List<PatientCostRec>> ListCost(Dictionary<string, object> queryData)
        {
            // Same POST pattern as the statistics queries, but the response is mapped to
            // PatientCostRec objects rather than dynamic rows.
            return (await ServiceRequestV2.Post("/Api/PatientCaseInfo/ListCost").Json().AddDataValues(queryData).RequestAsync()).List<PatientCostRec>();
        }
        /// <summary>
        /// 统计转科
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListZhuanKe(Dictionary<string, object> queryData)
        {
            // Transfer (转科) statistics: POSTs queryData as JSON and returns dynamic rows.
            return (await ServiceRequestV2.Post("/Api/PatientCaseInfo/ListZhuanKe").Json().AddDataValues(queryData).RequestAsync()).Dynamics();

        }
        /// <summary>
        /// 获取病案
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task<PatientCaseModel> GetCase(long id)
        {
            // The id goes into the URL path, not a query argument. For example, id 42 requests
            // /Api/PatientCaseInfo/GetCase/42, and the single response object is mapped to
            // PatientCaseModel.
            return (await ServiceRequestV2.Get("/Api/PatientCaseInfo/GetCase/" + id).RequestAsync()).One<PatientCaseModel>();
        }
        /// <summary>
        /// 修改病案
        /// </summary>
        /// <param name="patientId"></param>
        /// <param name="zhuYuanInfo"></param>
        /// <param name="info"></param>
        /// <param name="caseInfo"></param>
        /// <param name="diagList"></param>
        /// <param name="surgeryList"></param>
        /// <returns></returns>
        public static async Task UpdateCase(long patientId, ZyRegisterInfo zhuYuanInfo, PatientInfo info, PatientCaseInfo caseInfo, List<PatientDiagnosisRec> diagList, List<PatientSurgeryRec> surgeryList)
        {
            // Sends all six parts in one PUT under fixed JSON names that the server reads by name,
            // so renaming a key here changes what the server receives. The response is awaited but
            // not read, and nothing is returned.
            await ServiceRequestV2.Put("/Api/PatientCaseInfo/UpdateCase").Json()
                .Add("patientId", patientId)
                .Add("zhuYuanInfo", zhuYuanInfo)
                .Add("info", info)
                .Add("caseInfo", caseInfo)
                .Add("diagList", diagList)
                .Add("surgeryList", surgeryList)
                .RequestAsync();
        }
        /// <summary>
        /// Stores seltInfo together with its Yb diagnosis and surgery lists, plus an optional blood
        /// list, in one PUT. bloodList defaults to null and is still added under its key. The
        /// response is not read.
        /// </summary>
        public static async Task SaveSeltInfo(long patientId, PatientCaseInfo seltInfo, List<YbPatientDiag> diagList,
            List<YbPatientSurgery> surgeryList, List<YbPatientBloodRec> bloodList = null)
        {
            await ServiceRequestV2.Put("/Api/PatientCaseInfo/SaveSeltInfo").Json()
                .Add("patientId", patientId)
                .Add("seltInfo", seltInfo)
                .Add("diagList", diagList)
                .Add("surgeryList", surgeryList)
                .Add("bloodList", bloodList)
                .RequestAsync();
        }

        /// <summary>
        /// 查询出院患者在床情况
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="patientId"></param>
        /// <returns></returns>
        public static async Task<dynamic> GetPatientBedInfo(string hospCode, long patientId)
        {
            // Unlike the JSON posts, these values go as request arguments, which take strings;
            // that is why patientId is passed through ToString(). One() returns the single result
            // as dynamic.
            return (await ServiceRequestV2.Get("/Api/PatientCaseInfo/GetPatientBedInfo")
                .Arg("hospCode", hospCode)
                .Arg("patientId", patientId.ToString())
                .RequestAsync()).One();
        }

        /// <summary>
        /// 查询病人住院记录
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="idNo"></param>
        /// <param name="zhuYuanNo"></param>
        /// <param name="ryDate"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> FindPatientZhuYuanRecord(string hospCode, string idNo, string zhuYuanNo, DateTime ryDate)
        {
            // ryDate is sent as text in yyyy-MM-dd HH:mm:ss form. HH gives a 24-hour clock, so
            // afternoon times are not confused with morning ones, and seconds are kept.
            return (await ServiceRequestV2.Get("/Api/PatientCaseInfo/FindPatientZhuYuanRecord")
                .Arg("hospCode", hospCode)
                .Arg("idNo", idNo)
                .Arg("zhuYuanNo", zhuYuanNo)
                .Arg("ryDate", ryDate.ToString("yyyy-MM-dd HH:mm:ss"))
                .RequestAsync()).Dynamics();
        }
        /// <summary>
        /// 查询患者费用明细
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="patientCode"></param>
        /// <returns></returns>
        public static async Task<List<PatientCostRec>> ListPatientCost(string hospCode, string patientCode, bool isUse2 = true)
        {
            // isUse2 becomes "1" when true (the default) and "0" when false, because arguments
            // travel as strings. The rows are mapped to PatientCostRec.
            return (await ServiceRequestV2.Get("/Api/PatientCaseInfo/ListPatientCost")
                .Arg("hospCode", hospCode)
                .Arg("patientCode", patientCode)
                .Arg("isUse2", isUse2 ? "1" : "0")
                .RequestAsync()).List<PatientCostRec>();
        }
        /// <summary>
        /// 查询患者drg分组器费用明细
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="patientCode"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListPatientDRGCost( string hospCode, string patientCode, int ybId)
        {
            // ybId is an int and is converted with ToString() to fit the string argument. The DRG
            // cost rows come back as dynamic objects.
            return (await ServiceRequestV2.Get("/Api/PatientCaseInfo/ListPatientDRGCost")
                .Arg("hospCode", hospCode)
                .Arg("patientCode", patientCode)
                .Arg("ybId", ybId.ToString())
                .RequestAsync()).Dynamics();
        }
        /// <summary>
        /// 查询患者出院处方
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="patientCode"></param>
        /// <returns></returns>
        public static async Task<dynamic> ListPatientChuYuanChuFang(string hospCode, string patientCode)
        {
            // The route returns a list even though a single prescription object is wanted, so the
            // rows are collected first.
            var list=(await ServiceRequestV2.Get("/Api/PatientCaseInfo/ListPatientChuYuanChuFang")
                .Arg("hospCode", hospCode)
                .Arg("patientCode", patientCode)
                .RequestAsync()).Dynamics();
            // Keeps only the first row. An empty list gives null to the caller, so callers must
            // check for null before reading fields.
            return list.FirstOrDefault();
        }
        /// <summary>
        /// 获取单病种基本信息
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="patientCode"></param>
        /// <returns></returns>
        public static async Task<dynamic> GetPatientDipInfo(string hospCode, string patientCode)
        {
            // Returns the single DIP record for the hospital and patient code as a dynamic object
            // via One().
            return (await ServiceRequestV2.Get("/Api/PatientCaseInfo/GetPatientDipInfo")
                .Arg("hospCode", hospCode)
                .Arg("patientCode", patientCode).RequestAsync()).One();
        }
        /// <summary>
        /// 获取病人基本信息
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="patientCode"></param>
        /// <returns></returns>
        public static async Task<dynamic> GetPatientDrgInfo(string hospCode, string patientCode)
        {
            // Same argument pattern as GetPatientDipInfo, but against the GetPatientDrgInfo route.
            return (await ServiceRequestV2.Get("/Api/PatientCaseInfo/GetPatientDrgInfo")
                .Arg("hospCode", hospCode)
                .Arg("patientCode", patientCode).RequestAsync()).One();
        }
        /// <summary>
        /// 查询患者护理天数
        /// </summary>
        /// <param name="patientId"></param>
        /// <returns></returns>
        public static async Task<dynamic> FindPatientNursingDays(long patientId)
        {
            // Only the patient id is sent. The single result comes back as dynamic, not as the
            // typed map GetPatientCaseInfo produces.
            return (await ServiceRequestV2.Get("/Api/PatientCaseInfo/FindPatientNursingDays")
                .Arg("patientId", patientId.ToString()).RequestAsync()).One();
        }

        /// <summary>
        /// 病案记录的护理天数等统计 (nursing_level_* -> days)
        /// </summary>
        public static async Task<Dictionary<string, int>> GetPatientCaseInfo(long patientId)
        {
            // Reads the response field named "result" into a string-to-int map, so each key is
            // matched to a whole-number count.
            return (await ServiceRequestV2.Get("/Api/PatientCaseInfo/GetPatientCaseInfo")
                .Arg("patientId", patientId.ToString()).RequestAsync()).One<Dictionary<string, int>>("result");
        }

        /// <summary>
        /// 病案记录的诊断、手术、抢救、会诊次数 ("0".."3" -> count)
        /// </summary>
        public static async Task<Dictionary<string, int>> CountMap(long patientId)
        {
            // The keys are strings such as "0" to "3", so callers must look them up as text ("0"),
            // not as numbers.
            return (await ServiceRequestV2.Get("/Api/PatientCaseInfo/CountMap")
                .Arg("patientId", patientId.ToString()).RequestAsync()).One<Dictionary<string, int>>("result");
        }

        /// <summary>
        /// 病案统计值 ("1", "2", "extra3", "extra4" -> count)
        /// </summary>
        public static async Task<Dictionary<string, int>> GetCaseStatistics(long caseHistoryId)
        {
            // Takes a caseHistoryId rather than a patient id, and reads "result" into a
            // string-to-int map like the two calls above.
            return (await ServiceRequestV2.Get("/Api/PatientCaseInfo/GetCaseStatistics")
                .Arg("caseHistoryId", caseHistoryId.ToString()).RequestAsync()).One<Dictionary<string, int>>("result");
        }

        /// <summary>
        /// 查询病案明细：服务器返回的键值写入 detail
        /// </summary>
        public static async Task GetSearchInfo(string patientCode, IDictionary<string, object> detail)
        {
            // The "result" field is read as a loosely typed map, because the detail values can be
            // of any type.
            var info = (await ServiceRequestV2.Get("/Api/PatientCaseInfo/GetSearchInfo")
                .Arg("patientCode", patientCode).RequestAsync()).One<Dictionary<string, object>>("result");
            // A missing result (null) is replaced by an empty dictionary, so detail is left
            // unchanged instead of the loop failing.
            foreach (var item in info ?? new Dictionary<string, object>())
            {
                // Assigning through the indexer overwrites keys detail already holds and adds new
                // ones. Keys the server does not return keep their old values, and detail must be
                // non-null and writable.
                detail[item.Key] = item.Value;
            }
        }

        /// <summary>
        /// 获取医保费用最大号
        /// </summary>
        /// <param name="begin"></param>
        /// <returns></returns>
        public static async Task<string> FindMaxYbCostDetailNo(string hospCode, DateTime begin, DateTime end, string detailNo)
        {
            // Sends hospCode, the begin/end range and detailNo as JSON data. Unlike the "result"
            // calls above, the answer is read from the "Data" field as a string.
            return (await ServiceRequestV2.Post("/Api/PatientCaseInfo/FindMaxYbCostDetailNo").Json()
                .AddDataValues(new Dictionary<string, object>()
                {
                    { "hospCode", hospCode },
                    { "begin", begin },
                    { "end", end },
                    { "detailNo", detailNo }
                })
                .RequestAsync("")).One<string>("Data");
        }
      
        /// <summary>
        /// 新农合住院明细查询
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListKC21(Dictionary<string, object> queryData)
        {
            // Single-page shortcut over ListKC21ByPage: page 0 with size 1000000, returning only
            // DataList.
            return (await ListKC21ByPage(queryData, 1000000, 0)).DataList;
        }
        /// <summary>
        /// Paged KC21 query. The route name has no ByPage suffix, but size and page are still sent.
        /// </summary>
        public static async Task<Paged<dynamic>> ListKC21ByPage(Dictionary<string, object> queryData, int size, int page)
        {
            return await new ReqV2().Api("/Api/PatientCaseInfo/ListKC21").Json().AddDataValues(queryData).Add("size", size).Add("page", page).ListPageDynamics();
        }
        /// <summary>
        /// 入院信息统计
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListKC22(Dictionary<string, object> queryData)
        {
            // KC22 admission statistics fetched as one page of up to 1000000 rows via
            // ListKC22ByPage.
            return (await ListKC22ByPage(queryData, 1000000, 0)).DataList;
        }
        /// <summary>
        /// Paged KC22 query built the same way as KC21, with the caller's filters first and then
        /// size and page.
        /// </summary>
        public static async Task<Paged<dynamic>> ListKC22ByPage(Dictionary<string, object> queryData, int size, int page)
        {
            return await new ReqV2().Api("/Api/PatientCaseInfo/ListKC22").Json().AddDataValues(queryData).Add("size", size).Add("page", page).ListPageDynamics();
        }
        /// <summary>
        /// 出院信息统计
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListKC24(Dictionary<string, object> queryData)
        {
            // KC24 discharge statistics through the same single-page shortcut, capped at 1000000
            // rows.
            return (await ListKC24ByPage(queryData, 1000000, 0)).DataList;
        }
        /// <summary>
        /// 出院信息统计
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListKC24ByPage(Dictionary<string, object> queryData, int size, int page)
        {
            // Paged KC24 query: filters, size and page go in one JSON body, and the result is one
            // Paged<dynamic> page.
            return await new ReqV2().Api("/Api/PatientCaseInfo/ListKC24").Json().AddDataValues(queryData).Add("size", size).Add("page", page).ListPageDynamics();
        }

        /// <summary>
        /// HQMS感染患者查询
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListHQMS(Dictionary<string, object> queryData)
        {
            // Whole HQMS infection list through the paged call below, with page 0 and size
            // 1000000, keeping only DataList.
            return (await ListHQMSByPage(queryData, 1000000, 0)).DataList;
        }
        /// <summary>
        /// HQMS感染患者查询
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListHQMSByPage(Dictionary<string, object> queryData, int size, int page)
        {
            // Uses the ListHQMS route that ListHqmsSurgery also posts to, but through ReqV2 with
            // size and page, so the result arrives as Paged<dynamic>.
            return await new ReqV2().Api("/Api/PatientCaseInfo/ListHQMS").Json().AddDataValues(queryData).Add("size", size).Add("page", page).ListPageDynamics();
        }
    }
}
