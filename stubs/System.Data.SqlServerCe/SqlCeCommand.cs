// SQL Server Compact command and parameters over SQLite (see SqlCeConnection.cs). The callers' SQL
// runs as written, parameters bound by name (@x); the Compact forms that SQLite lacks and the callers
// use are rewritten: "SELECT TOP (n) ..." becomes "SELECT ... LIMIT n", INFORMATION_SCHEMA.TABLES a
// query over sqlite_master, and GETDATE() the local time. SQLite errors come out as SqlCeException.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        private static readonly Regex Top = new Regex(@"^\s*select\s+top\s*\(?\s*(\d+)\s*\)?\s+(.*?)\s*;?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex SchemaTables = new Regex(@"\bINFORMATION_SCHEMA\s*\.\s*TABLES\b", RegexOptions.IgnoreCase);
        private static readonly Regex GetDate = new Regex(@"\bGETDATE\s*\(\s*\)", RegexOptions.IgnoreCase);

        private readonly SqlCeParameterCollection parameters = new SqlCeParameterCollection();

        public SqlCeCommand() { }

        public SqlCeCommand(string commandText) { CommandText = commandText; }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        /// <summary>
        /// CommandType is stored and never read, so TableDirect and StoredProcedure run the
        /// CommandText as SQL here. SQL Server Compact opens a whole table for TableDirect and does
        /// not accept StoredProcedure.
        /// </summary>
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SqlCeConnection Connection { get; set; }
        public new SqlCeTransaction Transaction { get; set; }
        public new SqlCeParameterCollection Parameters { get { return parameters; } }

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (SqlCeConnection)value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return Transaction; }
            set { Transaction = (SqlCeTransaction)value; }
        }

        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

        protected override DbParameter CreateDbParameter() { return new SqlCeParameter(); }

        public override void Cancel() { }

        public override void Prepare() { }

        public override int ExecuteNonQuery()
        {
            using (var command = ToSqlite())
                return Run(() => command.ExecuteNonQuery());
        }

        public override object ExecuteScalar()
        {
            using (var command = ToSqlite())
                return Run(() => command.ExecuteScalar());
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var command = ToSqlite();
            return Run(() => command.ExecuteReader(behavior));
        }

        private static T Run<T>(Func<T> action)
        {
            try { return action(); }
            catch (SqliteException e) { throw new SqlCeException(e.Message, e); }
        }

        private SqliteCommand ToSqlite()
        {
            if (Connection == null || Connection.Sqlite == null)
                throw new InvalidOperationException("ExecuteNonQuery requires an open and available Connection. The connection's current state is closed.");
            if (string.IsNullOrWhiteSpace(CommandText))
                throw new InvalidOperationException("The command text was not set for the command object.");

            string sql = SchemaTables.Replace(CommandText,
                "(SELECT name AS TABLE_NAME, 'TABLE' AS TABLE_TYPE FROM sqlite_master WHERE type = 'table')");
            sql = Top.Replace(sql, "SELECT $2 LIMIT $1");
            sql = GetDate.Replace(sql, "datetime('now', 'localtime')");

            var command = new SqliteCommand(sql, Connection.Sqlite);
            if (Transaction != null) command.Transaction = Transaction.Sqlite;
            foreach (SqlCeParameter p in parameters)
            {
                var sqliteParameter = new SqliteParameter(p.ParameterName);
                if (p.TypeSet) sqliteParameter.DbType = p.DbType;
                sqliteParameter.Value = p.Value ?? DBNull.Value;
                command.Parameters.Add(sqliteParameter);
            }
            return command;
        }
    }

    public sealed class SqlCeParameter : DbParameter
    {
        private DbType dbType = DbType.String;
        private SqlDbType sqlDbType = SqlDbType.NVarChar;

        // Without a given type the value's own type is bound, as SQLite does.
        internal bool TypeSet;

        public SqlCeParameter() { }

        public SqlCeParameter(string parameterName, SqlDbType dbType)
        {
            ParameterName = parameterName;
            SqlDbType = dbType;
        }

        public SqlCeParameter(string parameterName, SqlDbType dbType, int size) : this(parameterName, dbType)
        {
            Size = size;
        }

        public SqlDbType SqlDbType
        {
            get { return sqlDbType; }
            set
            {
                sqlDbType = value;
                dbType = new SqlParameter { SqlDbType = value }.DbType;
                TypeSet = true;
            }
        }

        public override DbType DbType
        {
            get { return dbType; }
            set
            {
                dbType = value;
                sqlDbType = new SqlParameter { DbType = value }.SqlDbType;
                TypeSet = true;
            }
        }

        public override void ResetDbType()
        {
            dbType = DbType.String;
            sqlDbType = SqlDbType.NVarChar;
            TypeSet = false;
        }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }
    }

    public sealed class SqlCeParameterCollection : DbParameterCollection
    {
        private readonly List<SqlCeParameter> items = new List<SqlCeParameter>();

        public SqlCeParameter Add(SqlCeParameter value)
        {
            items.Add(value);
            return value;
        }

        public override int Add(object value)
        {
            items.Add((SqlCeParameter)value);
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
        public override int IndexOf(object value) { return items.IndexOf(value as SqlCeParameter); }
        public override int IndexOf(string parameterName) { return items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase)); }
        public override void Insert(int index, object value) { items.Insert(index, (SqlCeParameter)value); }
        public override void Remove(object value) { items.Remove(value as SqlCeParameter); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
        public override object SyncRoot { get { return ((ICollection)items).SyncRoot; } }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = (SqlCeParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = (SqlCeParameter)value; }
    }
}
