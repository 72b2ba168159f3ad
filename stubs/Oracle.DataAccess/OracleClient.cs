// Stands in for Oracle's data provider (Oracle.DataAccess.Client), written from what the main web
// application calls when a database setup row says ORACLE (directly, and through the
// System.Data.Common base types). There is no Oracle server here: opening a connection fails with an
// OracleException saying so, and so does running a command, which needs an open connection; a data
// adapter's Fill opens its connection and fails the same way. The code's error paths then run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    public enum OracleDbType
    {
        Date,
        Double,
        Int32,
        NVarchar2,
        TimeStamp,
        Varchar2
    }

    public sealed class OracleException : DbException
    {
        internal OracleException() : base("No Oracle server is available here.") { }
    }

    public sealed class OracleConnection : DbConnection
    {
        public OracleConnection() { }

        public OracleConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString { get; set; }
        public override string Database { get { return ""; } }
        public override string DataSource { get { return ""; } }
        public override string ServerVersion { get { return ""; } }
        public override ConnectionState State { get { return ConnectionState.Closed; } }

        public override void Open() { throw new OracleException(); }

        public override void Close() { }

        public override void ChangeDatabase(string databaseName) { throw new OracleException(); }

        public new OracleTransaction BeginTransaction() { throw new OracleException(); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new OracleException(); }

        protected override DbCommand CreateDbCommand() { return new OracleCommand(null, this); }
    }

    // Never made: a transaction needs an open connection.
    public sealed class OracleTransaction : DbTransaction
    {
        private OracleTransaction() { }

        protected override DbConnection DbConnection { get { return null; } }
        public override IsolationLevel IsolationLevel { get { return IsolationLevel.ReadCommitted; } }
        public override void Commit() { }
        public override void Rollback() { }
    }

    public sealed class OracleParameter : DbParameter
    {
        public OracleParameter() { }

        public OracleParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public OracleParameter(string parameterName, OracleDbType type)
        {
            ParameterName = parameterName;
            OracleDbType = type;
        }

        public OracleParameter(string parameterName, OracleDbType type, int size) : this(parameterName, type)
        {
            Size = size;
        }

        /// <summary>
        /// OracleDbType and DbType are separate fields here: setting one leaves the other
        /// unchanged. A parameter made from a name and a value keeps Varchar2 and String, whereas
        /// ODP.NET keeps the two types in step and infers them from the value.
        /// </summary>
        public OracleDbType OracleDbType { get; set; } = OracleDbType.Varchar2;
        public override DbType DbType { get; set; } = DbType.String;
        public override void ResetDbType() { DbType = DbType.String; }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }
    }

    public sealed class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<OracleParameter> items = new List<OracleParameter>();

        public OracleParameter Add(OracleParameter value)
        {
            items.Add(value);
            return value;
        }

        public override int Add(object value)
        {
            items.Add((OracleParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values) Add(value);
        }

        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) { return IndexOf(value) >= 0; }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public override int Count { get { return items.Count; } }
        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override int IndexOf(object value) { return items.IndexOf(value as OracleParameter); }
        public override int IndexOf(string parameterName) { return items.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { items.Insert(index, (OracleParameter)value); }
        public override void Remove(object value) { items.Remove(value as OracleParameter); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
        public override object SyncRoot { get { return ((ICollection)items).SyncRoot; } }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = (OracleParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = (OracleParameter)value; }
    }

    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection parameters = new OracleParameterCollection();

        public OracleCommand() { }

        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        /// <summary>
        /// BindByName is stored but never read. In ODP.NET, when it is false, parameters bind by
        /// position rather than by name.
        /// </summary>
        public bool BindByName { get; set; }
        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new OracleConnection Connection { get; set; }
        public new OracleTransaction Transaction { get; set; }
        public new OracleParameterCollection Parameters { get { return parameters; } }

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (OracleConnection)value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return Transaction; }
            set { Transaction = (OracleTransaction)value; }
        }

        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

        protected override DbParameter CreateDbParameter() { return new OracleParameter(); }

        public override void Cancel() { }

        public override void Prepare() { throw new OracleException(); }

        /// <summary>
        /// Running a command always throws OracleException. ODP.NET, given a connection that is not
        /// open, throws InvalidOperationException instead, so a catch for OracleException alone
        /// catches more failures here than it would there.
        /// </summary>
        public override int ExecuteNonQuery() { throw new OracleException(); }

        public override object ExecuteScalar() { throw new OracleException(); }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { throw new OracleException(); }
    }

    public sealed class OracleDataAdapter : DbDataAdapter
    {
        public OracleDataAdapter(OracleCommand selectCommand) { SelectCommand = selectCommand; }

        public OracleDataAdapter(string selectCommandText, OracleConnection connection)
            : this(new OracleCommand(selectCommandText, connection)) { }
    }
}
