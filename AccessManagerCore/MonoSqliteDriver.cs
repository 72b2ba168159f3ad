using NHibernate.Driver;

namespace AccessManagerCore
{
    /// <summary>
    /// NHibernate driver over Mono's SQLite provider (Mono.Data.Sqlite), which Mono ships with
    /// the runtime. Parameters are named with "@", and one connection has one open reader at a time.
    /// </summary>
    public class MonoSqliteDriver : ReflectionBasedDriver
    {
        public MonoSqliteDriver()
            : base("Mono.Data.Sqlite", "Mono.Data.Sqlite", "Mono.Data.Sqlite.SqliteConnection", "Mono.Data.Sqlite.SqliteCommand")
        {
        }

        public override bool UseNamedPrefixInSql { get { return true; } }
        public override bool UseNamedPrefixInParameter { get { return true; } }
        public override string NamedPrefix { get { return "@"; } }
        public override bool SupportsMultipleOpenReaders { get { return false; } }
        public override bool SupportsMultipleQueries { get { return true; } }
        public override bool SupportsNullEnlistment { get { return false; } }
    }
}
