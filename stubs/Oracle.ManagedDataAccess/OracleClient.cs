// A stand-in for the Oracle client (Oracle.ManagedDataAccess) on net48, which is not served here.
// It holds connection strings, commands and parameters, but it has no Oracle network client:
// Open always fails with a clear message, so nothing can run against an Oracle server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleConnection : DbConnection
    {
        public OracleConnection() { }
        public OracleConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString { get; set; }
        public override string Database => "";
        public override string DataSource => "";
        public override string ServerVersion => throw NotOpen();
        // It never opens.
        public override ConnectionState State => ConnectionState.Closed;

        public override void Open()
        {
            throw new NotSupportedException("No Oracle client is available in this build; an Oracle connection cannot be opened.");
        }
        public override void Close() { }
        public override void ChangeDatabase(string databaseName) { throw NotOpen(); }
        public new OracleTransaction BeginTransaction() { return (OracleTransaction)BeginDbTransaction(IsolationLevel.ReadCommitted); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw NotOpen(); }
        public new OracleCommand CreateCommand() { return new OracleCommand { Connection = this }; }
        protected override DbCommand CreateDbCommand() { return CreateCommand(); }

        internal static InvalidOperationException NotOpen()
        {
            return new InvalidOperationException("The Oracle connection is not open.");
        }
    }

    public sealed class OracleTransaction : DbTransaction
    {
        private OracleTransaction() { }
        public override IsolationLevel IsolationLevel => IsolationLevel.ReadCommitted;
        protected override DbConnection DbConnection => null;
        public override void Commit() { throw OracleConnection.NotOpen(); }
        public override void Rollback() { throw OracleConnection.NotOpen(); }
    }

    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection parameters = new OracleParameterCollection();

        public override string CommandText { get; set; }
        public bool BindByName { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new OracleConnection Connection { get; set; }
        public new OracleTransaction Transaction { get; set; }
        public new OracleParameterCollection Parameters => parameters;
        protected override DbConnection DbConnection { get => Connection; set => Connection = (OracleConnection)value; }
        protected override DbTransaction DbTransaction { get => Transaction; set => Transaction = (OracleTransaction)value; }
        protected override DbParameterCollection DbParameterCollection => parameters;

        public override void Cancel() { }
        public override void Prepare() { throw OracleConnection.NotOpen(); }
        protected override DbParameter CreateDbParameter() { return new OracleParameter(); }
        // The connection never opens, so every execution fails.
        public override int ExecuteNonQuery() { throw OracleConnection.NotOpen(); }
        public override object ExecuteScalar() { throw OracleConnection.NotOpen(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { throw OracleConnection.NotOpen(); }
    }

    public sealed class OracleParameter : DbParameter
    {
        public OracleParameter() { }
        public OracleParameter(string parameterName, object value) { ParameterName = parameterName; Value = value; }

        public override DbType DbType { get; set; } = DbType.String;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() { DbType = DbType.String; }
    }

    public sealed class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<OracleParameter> items = new List<OracleParameter>();

        public OracleParameter Add(string name, object val)
        {
            var p = new OracleParameter(name, val);
            items.Add(p);
            return p;
        }
        public override int Count => items.Count;
        public override object SyncRoot => ((ICollection)items).SyncRoot;
        public override int Add(object value) { items.Add((OracleParameter)value); return items.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) { return items.Contains(value as OracleParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override int IndexOf(object value) { return items.IndexOf(value as OracleParameter); }
        public override int IndexOf(string parameterName) { return items.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { items.Insert(index, (OracleParameter)value); }
        public override void Remove(object value) { items.Remove(value as OracleParameter); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = (OracleParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = (OracleParameter)value; }
    }

    public sealed class OracleDataAdapter : DbDataAdapter
    {
        public new OracleCommand SelectCommand { get => (OracleCommand)base.SelectCommand; set => base.SelectCommand = value; }
    }
}
