using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;
using System.Text.RegularExpressions;
using Renneza.Service.Client;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// The dispensing's fee records (from the HIS server) and the trace-log updates of an upload
    /// (in YF_ZY_TracingCode, inside a <see cref="TransactionScope"/>).
    /// </summary>
    public class FinanceService
    {
        public const int EXECUTE_INSERT = 1;
        public const int EXECUTE_DELETE = 2;

        private TransactionScope scope;

        /// <summary>
        /// The fee records of one dispensed item; flag "0" its dispensing records.
        /// </summary>
        public List<financeFeeDetailInfo> EXECUTE_QX_OR_TH_LOG_UPDATE2_A(string dispId, string patId, string mrn, string visitId, string itemCode,
            decimal qty, decimal totalCnt, string flag)
        {
            return FeeRecords(dispId, patId, mrn, visitId, itemCode, qty, totalCnt, flag).List<financeFeeDetailInfo>();
        }

        /// <summary>
        /// The cancel/return records of one dispensed item (flag "1").
        /// </summary>
        public List<dynamic> EXECUTE_QX_OR_TH_LOG_UPDATE2_A(string dispId, string patId, string mrn, string visitId, string itemCode,
            decimal qty, decimal totalCnt)
        {
            return FeeRecords(dispId, patId, mrn, visitId, itemCode, qty, totalCnt, "1").List<ExpandoObject>().Cast<dynamic>().ToList();
        }

        private static ResponseEntityV2 FeeRecords(string dispId, string patId, string mrn, string visitId, string itemCode, decimal qty, decimal totalCnt, string flag)
        {
            return ServiceRequestV2.Post("Finance.QxOrThLog").Json().AddDataValues(new Dictionary<string, object>
            {
                { "dispId", dispId }, { "patId", patId }, { "mrn", mrn }, { "visitId", visitId }, { "itemCode", itemCode },
                { "qty", qty }, { "totalCnt", totalCnt }, { "flag", flag }
            }).Request().ResponseEntity;
        }

        /// <summary>
        /// Starts the upload's log transaction; the operations allowed are the flags given.
        /// </summary>
        public TransactionScope EXECUTE_TRANSACTION_LOG_UPDATE_1(int operations)
        {
            scope = new TransactionScope(operations);
            return scope;
        }

        /// <summary>
        /// Queues the update of the dispensing's trace rows: the map's "DispId" picks the rows, its
        /// other fields (not starting with "@") are the columns written.
        /// </summary>
        public void EXECUTE_INSERT_WHERE_OPERATION(ExpandoObject map)
        {
            var fields = (IDictionary<string, object>)map;
            var columns = fields.Keys.Where(k => !k.StartsWith("@") && k != "DispId").ToList();
            var parameters = new Dictionary<string, object> { { "@DispId", fields.TryGetValue("DispId", out object id) ? id : null } };
            foreach (var c in columns) parameters["@" + TransactionScope.Column(c)] = fields[c];
            string sql = $"UPDATE dbo.YF_ZY_TracingCode SET {string.Join(",", columns.Select(c => $"{c}=@{c}"))} WHERE DispId=@DispId";
            Current(EXECUTE_INSERT).Add(sql, parameters);
        }

        /// <summary>
        /// Queues marking the listed formats' codes as used (formats separated by ",").
        /// </summary>
        public void EXECUTE_THREE_USED(string formats)
        {
            var parameters = new Dictionary<string, object>();
            var names = (formats ?? "").Split(',').Select((f, i) => { parameters["@F" + i] = f; return "@F" + i; }).ToList();
            Current(0).Add($"UPDATE dbo.YF_ZY_TracingCode SET IsUsed=1 WHERE ZylBmFormat IN ({string.Join(",", names)})", parameters);
        }

        private TransactionScope Current(int operation)
        {
            if (scope == null || scope.IsClosed) throw new InvalidOperationException("追溯日志事务未开启");
            if (operation != 0 && (scope.Operations & operation) == 0) throw new InvalidOperationException("追溯日志事务不允许此操作");
            return scope;
        }
    }

    /// <summary>
    /// The statements of one upload, run together in one database transaction on Commit;
    /// Rollback or Dispose before Commit drops them.
    /// </summary>
    public class TransactionScope : IDisposable
    {
        private readonly List<KeyValuePair<string, Dictionary<string, object>>> statements = new List<KeyValuePair<string, Dictionary<string, object>>>();

        public TransactionScope(int operations) { Operations = operations; }

        public int Operations { get; }
        public bool IsClosed { get; private set; }
        public int Count => statements.Count;

        internal static string Column(string name)
        {
            if (!Regex.IsMatch(name, "^[A-Za-z_][A-Za-z0-9_]*$")) throw new ArgumentException("列名无效: " + name);
            return name;
        }

        internal void Add(string sql, Dictionary<string, object> parameters) => statements.Add(new KeyValuePair<string, Dictionary<string, object>>(sql, parameters));

        public void Commit()
        {
            if (IsClosed) return;
            using (SqlTransaction transaction = HisDBUtils.GetTransaction())
            {
                foreach (var s in statements) HisDBUtils.ExecuteNonQuery(s.Key, CommandType.Text, s.Value, transaction);
                HisDBUtils.CommitTransaction(transaction);
            }
            statements.Clear();
            IsClosed = true;
        }

        public void Rollback()
        {
            statements.Clear();
            IsClosed = true;
        }

        public void Dispose() => Rollback();
    }

    /// <summary>
    /// The insurance upload of dispensing records.
    /// </summary>
    public static class SetupModuleService
    {
        /// <summary>
        /// Sends the dispensing records (type 0: dispensed) to the HIS server for the insurance upload.
        /// </summary>
        public static void ExecYbUploadData(int type, List<ExpandoObject> rows)
        {
            var response = ServiceRequestV2.Post("YiBao.ExecYbUploadData").Json().Add("type", type).Add("datas", rows).Request();
            if (response.ResponseEntity == null || !response.ResponseEntity.Status)
            {
                throw new Exception("医保上传失败：" + (response.ResponseEntity?.Message ?? response.Exception?.Message));
            }
        }
    }
}
