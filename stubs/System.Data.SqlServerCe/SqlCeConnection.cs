// Stands in for SQL Server Compact's data provider (System.Data.SqlServerCe), written from what the
// web parts call: connection, transaction, command, parameters, data adapter, command builder and
// exception. It is a small working replacement over SQLite (Mono.Data.Sqlite): the "Data Source" of
// the Compact connection string names the SQLite file (backslashes become the system's separator);
// Password, Persist Security Info, File Mode and Max Buffer Size are ignored, so the file is not
// encrypted. Opening a file that does not exist fails, as in SQL Server Compact.
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        internal SqliteConnection Sqlite;

        public SqlCeConnection() { }

        public SqlCeConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString { get; set; }

        public override string DataSource
        {
            get
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString ?? "" };
                object file;
                if (!builder.TryGetValue("Data Source", out file)) return "";
                return file.ToString().Trim().Replace('\\', Path.DirectorySeparatorChar);
            }
        }

        public override string Database { get { return DataSource; } }

        public override string ServerVersion { get { return Sqlite == null ? "" : Sqlite.ServerVersion; } }

        public override ConnectionState State { get { return Sqlite == null ? ConnectionState.Closed : ConnectionState.Open; } }

        public override void Open()
        {
            if (Sqlite != null) return;
            string file = ActualPath(DataSource);
            if (!File.Exists(file))
                throw new SqlCeException("The database file cannot be found. Check the path to the database. [ Data Source = " + file + " ]", null);
            var sqlite = new SqliteConnection("Data Source=" + file);
            try { sqlite.Open(); }
            catch (SqliteException e) { sqlite.Dispose(); throw new SqlCeException(e.Message, e); }
            Sqlite = sqlite;
        }

        // The callers spell one folder in several cases (Belsanix, BelsaNix); the path is spelled here
        // as it stands on disk, each part matched without regard to case.
        static string ActualPath(string file)
        {
            string path = Path.GetFullPath(file);
            string actual = Path.GetPathRoot(path);
            foreach (string part in path.Substring(actual.Length).Split(Path.DirectorySeparatorChar))
            {
                string next = Path.Combine(actual, part);
                if (Directory.Exists(actual) && Array.IndexOf(Directory.GetFileSystemEntries(actual), next) < 0)
                    foreach (string entry in Directory.GetFileSystemEntries(actual))
                        if (string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase)) { next = entry; break; }
                actual = next;
            }
            return actual;
        }

        public override void Close()
        {
            if (Sqlite == null) return;
            Sqlite.Dispose();
            Sqlite = null;
        }

        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }

        public new SqlCeTransaction BeginTransaction() { return (SqlCeTransaction)base.BeginTransaction(); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (Sqlite == null) throw new InvalidOperationException("The connection is not open.");
            return new SqlCeTransaction(this, Sqlite.BeginTransaction());
        }

        protected override DbCommand CreateDbCommand() { return new SqlCeCommand(null, this); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlCeTransaction : DbTransaction
    {
        private readonly SqlCeConnection connection;
        internal readonly SqliteTransaction Sqlite;

        internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction sqlite)
        {
            this.connection = connection;
            Sqlite = sqlite;
        }

        protected override DbConnection DbConnection { get { return connection; } }

        public override IsolationLevel IsolationLevel { get { return Sqlite.IsolationLevel; } }

        public override void Commit() { Sqlite.Commit(); }

        public override void Rollback() { Sqlite.Rollback(); }
    }

    public sealed class SqlCeException : DbException
    {
        public SqlCeException(string message, Exception inner) : base(message, inner) { }
    }
}
