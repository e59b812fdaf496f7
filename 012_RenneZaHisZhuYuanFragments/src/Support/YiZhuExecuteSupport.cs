using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RenneZa.Common.Fragments;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public static partial class ServiceName
    {
        /// <summary>
        /// The field of the current service's answer that holds the result rows (ServiceRequestV2.RequestList's
        /// default field).
        /// </summary>
        public const string Current = "result";
    }
}

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// Fee types of an order's fee rows (ZyYzCostRec.FareType): 3 is the Chinese-herb prescription's fee row, as the
    /// herbal prescription dialog (ZhongYaoChuFangViewModel) writes it.
    /// </summary>
    public enum FareType
    {
        ZhongCaoYao = 3,
    }

    public partial class YiZhuZhiXingDanFgm : DialogFragmentModal
    {
        /// <summary>
        /// The execution sheet's report, the one the order-sheet printer reads under this module (YzPrintUtil.PrintDocsAdviceDoc).
        /// </summary>
        public const string FIXED_REPORT_CODE = "ZY_YiZhuZhiXingBZD";
    }
}

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// Order states the execution page filters on, as the ward's batch execution page (YiZhuExecutesViewModel) reads
    /// the order's int Status: 3 sent (may be run), 4 and 5 stopped, 6 executed.
    /// </summary>
    /// <summary>
    /// Order type texts the execution page's kind filter compares with (the order type's name after its '-', from
    /// gyCache/queryYzTypes): drug types hold "药"; the material switch hides the rows whose type is "材料" (chosen
    /// texts, after the page's 药品/材料/诊疗 switches).
    /// </summary>
    internal static class YzTypeUtils
    {
        internal static class YzType
        {
            public const string YaoPinLeiXing = "药";
            public const string XiYi = "材料";
        }
    }

    internal static class YzStatusEnum
    {
        public const int Y = 3;
        public const int P = 4;
        public const int D = 5;
        public const int C = 6;
    }

    /// <summary>
    /// A frequency row of the local cache (HisLocalCacheUtil.LoadGiveRateData: cGiveCode, cGiveName, dRate = times a
    /// day). Columns the cache does not hold (bypass, fixed times, the batch page's IsDgDrugPl/PerformTime) read as unset.
    /// </summary>
    public class GiveRateRow
    {
        [JsonProperty("cGiveCode")]
        public string GyFreq { get; set; }

        [JsonProperty("dRate")]
        public decimal Rate { get; set; }

        public bool BypassMode { get; set; }

        public int IsFixedTime { get; set; }

        public string FirstOddityOpr { get; set; }

        public int IsDgDrugPl { get; set; }

        public string PerformTime { get; set; }

        public static GiveRateRow Of(object row) => JsonConvert.DeserializeObject<GiveRateRow>(JsonConvert.SerializeObject(row));
    }

    internal static class CacheRowExtensions
    {
        /// <summary>
        /// A column of a cached row (the local cache's ExpandoObject rows, or a model's KeyValues) as text, the name
        /// compared ignoring case; null when the row has no such column.
        /// </summary>
        public static string Value(this object row, string column)
        {
            if (row is RenneZa.Common.Model.DictionaryModel model)
            {
                row = model.KeyValues;
            }
            if (row is IDictionary<string, object> map)
            {
                var key = map.Keys.FirstOrDefault(k => string.Equals(k, column, StringComparison.OrdinalIgnoreCase));
                return key == null ? null : map[key]?.ToString();
            }
            return row?.GetType().GetProperty(column)?.GetValue(row)?.ToString();
        }
    }

    internal enum OperateType
    {
        Update,
    }

    /// <summary>
    /// One statement on one table with its values as parameters: UPDATE table SET c = @c WHERE w = @w_w.
    /// </summary>
    internal class SqlParasEntity
    {
        private readonly string table;
        private readonly List<string> sets = new List<string>();
        private readonly List<string> wheres = new List<string>();

        public SqlParasEntity(OperateType operateType, string table)
        {
            this.table = table;
        }

        public Dictionary<string, object> ParamsValues { get; } = new Dictionary<string, object>();

        public void SetValue(string column, object value)
        {
            sets.Add(column + " = @" + column);
            ParamsValues[column] = value;
        }

        public void SetWhere(string column, object value)
        {
            wheres.Add(column + " = @w_" + column);
            ParamsValues["w_" + column] = value;
        }

        public string CommandText => "UPDATE " + table + " SET " + string.Join(", ", sets) + (wheres.Count > 0 ? " WHERE " + string.Join(" AND ", wheres) : "");
    }

    /// <summary>
    /// The inpatient record table the fee step writes the executed money to (names as the caller gives them).
    /// </summary>
    internal static class TableDbSehZhuYuan
    {
        public const string TableName = "seh_zhuyuan";

        public static class Columns
        {
            public const string money = "money";
            public const string zhuYuanRecID = "zhuYuanRecID";
        }
    }

    /// <summary>
    /// The server's general statement service: runs one parameterised statement for the hospital, true when the
    /// server reports success.
    /// </summary>
    internal static class AgentFactory
    {
        public static CommonAgent CommonService() => new CommonAgent();

        internal class CommonAgent
        {
            public async Task<bool> GeneralExecuteResultAsync(string hospitalId, string commandText, Dictionary<string, object> paramsValues)
            {
                try
                {
                    await ServiceRequestV2.Post("/app/sql/execute").Json()
                        .Add("hospitalId", hospitalId)
                        .Add("sql", commandText)
                        .Add("params", paramsValues)
                        .RequestAsync();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
