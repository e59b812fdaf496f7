using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.Common.Util;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// One item of a case sheet: the item's name and its value.
    /// </summary>
    internal class CaseSheetData
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// Reads the items of a record's case sheet and lays them out as the forms the export sends.
    /// </summary>
    internal static class CaseUtil
    {
        public const string CaseSheetDataRoute = "/Api/CaseSheet/ListData";

        /// <summary>
        /// The items the named item set (for example "HQMSItemNodes") holds for the record whose key
        /// field has the given value. The first and last arguments (a parent sheet, a filter) are passed
        /// on when given.
        /// </summary>
        public static async Task<List<CaseSheetData>> GetCaseSheetData(object sheet, string itemNodes, string keyValue, string keyField, object filter)
        {
            var query = new Dictionary<string, object>
            {
                { "hospital_code", RenneZa.His.Common.His.his.HospitalCode },
                { "item_nodes", itemNodes },
                { keyField, keyValue },
            };
            if (sheet != null) query["sheet"] = sheet;
            if (filter != null) query["filter"] = filter;
            var result = await RenneZaCaller.CallApiWithTokenAsync(RenneZaApi.main, CaseSheetDataRoute, query, "检索病案数据失败", true);
            return result.As<List<CaseSheetData>>() ?? new List<CaseSheetData>();
        }

        /// <summary>
        /// The V1021 front-page form: each sheet item under its name (a later item of the same name wins).
        /// </summary>
        public static Dictionary<string, object> CreateV1021HQMSFormOne(List<CaseSheetData> sheetDatas)
        {
            return ToForm(sheetDatas);
        }

        /// <summary>
        /// The V1061 traditional-medicine status form, laid out as the V1021 form.
        /// </summary>
        public static Dictionary<string, object> CreateV1061TCMMSYiZhu(List<CaseSheetData> sheetDatas)
        {
            return ToForm(sheetDatas);
        }

        private static Dictionary<string, object> ToForm(List<CaseSheetData> sheetDatas)
        {
            var form = new Dictionary<string, object>();
            foreach (var item in sheetDatas.Where(d => !string.IsNullOrEmpty(d.Name)))
            {
                form[item.Name] = item.Value;
            }
            return form;
        }
    }

    /// <summary>
    /// A stored form of a record, read by its route (the class name): the saved values, or none.
    /// </summary>
    internal abstract class StoredCaseForm
    {
        public async Task<Dictionary<string, object>> Query(Dictionary<string, object> query)
        {
            var result = await RenneZaCaller.CallApiWithTokenAsync(RenneZaApi.main, "/Api/" + GetType().Name + "/Query", query, "检索" + GetType().Name + "失败", true);
            return result.As<Dictionary<string, object>>() ?? new Dictionary<string, object>();
        }
    }

    /// <summary>The stored V1021 front-page form, part one.</summary>
    internal class V1021HQMSOne : StoredCaseForm
    {
    }

    /// <summary>The stored V1021 front-page form, part two.</summary>
    internal class V1021HQMSTwo : StoredCaseForm
    {
    }

    /// <summary>The stored V1061 traditional-medicine status form.</summary>
    internal class V1061TCMMSYiZhu : StoredCaseForm
    {
    }

    /// <summary>
    /// One answer of the reporting platform to a sent form: its message (the address of the file made).
    /// </summary>
    internal class V1021FormOneResult
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// Reads the platform's answers.
    /// </summary>
    internal static class WelveLia
    {
        /// <summary>
        /// The first non-empty message of the answers, or "" when there is none.
        /// </summary>
        public static string GetMessageString(List<V1021FormOneResult> results)
        {
            return results?.Select(r => r.Message).FirstOrDefault(m => !string.IsNullOrEmpty(m)) ?? "";
        }
    }

    /// <summary>
    /// Address of the reporting platform the front-page forms are sent to, from the client's settings
    /// (key WuApiUrl).
    /// </summary>
    internal static class WuConfig
    {
        public static readonly WuApi api = new WuApi();

        internal class WuApi
        {
            public string url => HisConfiguration.GetConfig("WuApiUrl", "");
        }
    }
}
