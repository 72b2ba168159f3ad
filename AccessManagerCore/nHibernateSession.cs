using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using NHibernate;
using NHibernate.Dialect;

namespace AccessManagerCore
{
    /// <summary>
    /// The access-control database as NHibernate sees it: one session factory per process over the
    /// SQLite file named by the host's appSettings key "AccessManagerDatabase" (an absolute path, or
    /// one relative to the application's base folder). A missing file is created from the schema
    /// shipped in this assembly (Schema/AccessManager.sql). The DAO classes open their sessions
    /// from SessionFactory.
    /// </summary>
    public class nHibernateSession
    {
        public const string DatabaseSetting = "AccessManagerDatabase";
        private const string SchemaResource = "AccessManagerCore.Schema.AccessManager.sql";

        private static readonly object s_lock = new object();
        private static readonly Dictionary<int, ISessionFactory> s_factories = new Dictionary<int, ISessionFactory>();
        private static nHibernateSession s_instance;

        private readonly ISessionFactory m_factory;

        private nHibernateSession(ISessionFactory pFactory)
        {
            m_factory = pFactory;
        }

        /// <summary>The shared instance of the process.</summary>
        public static nHibernateSession Instance
        {
            get
            {
                lock (s_lock)
                {
                    if (s_instance == null) s_instance = new nHibernateSession(GetFactory(0));
                    return s_instance;
                }
            }
        }

        /// <summary>A separate instance over the same session factory.</summary>
        public static nHibernateSession newInstance
        {
            get { return new nHibernateSession(GetFactory(0)); }
        }

        /// <summary>
        /// A separate instance whose commands wait up to pCommandTimeout seconds (for a busy
        /// database) instead of the provider's default.
        /// </summary>
        public static nHibernateSession getNewInstance(int pCommandTimeout)
        {
            return new nHibernateSession(GetFactory(pCommandTimeout));
        }

        public ISessionFactory SessionFactory
        {
            get { return m_factory; }
        }

        /// <summary>The full path of the SQLite file from the host's configuration.</summary>
        public static string DatabasePath
        {
            get
            {
                string path = ConfigurationManager.AppSettings[DatabaseSetting];
                if (string.IsNullOrEmpty(path))
                    throw new ConfigurationErrorsException("appSettings key '" + DatabaseSetting + "' (the SQLite database file) is not set.");
                path = System.Environment.ExpandEnvironmentVariables(path);
                return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
            }
        }

        /// <summary>The session factory for a command timeout (0: the provider's default), built once.</summary>
        private static ISessionFactory GetFactory(int pCommandTimeout)
        {
            lock (s_lock)
            {
                ISessionFactory factory;
                if (!s_factories.TryGetValue(pCommandTimeout, out factory))
                {
                    string path = DatabasePath;
                    EnsureDatabase(path);
                    factory = BuildConfiguration(path, pCommandTimeout).BuildSessionFactory();
                    s_factories[pCommandTimeout] = factory;
                }
                return factory;
            }
        }

        private static NHibernate.Cfg.Configuration BuildConfiguration(string pPath, int pCommandTimeout)
        {
            NHibernate.Cfg.Configuration cfg = new NHibernate.Cfg.Configuration();
            cfg.SetProperty(NHibernate.Cfg.Environment.Dialect, typeof(SQLiteDialect).AssemblyQualifiedName);
            cfg.SetProperty(NHibernate.Cfg.Environment.ConnectionDriver, typeof(MonoSqliteDriver).AssemblyQualifiedName);
            cfg.SetProperty(NHibernate.Cfg.Environment.ConnectionString, ConnectionString(pPath));
            cfg.SetProperty(NHibernate.Cfg.Environment.QuerySubstitutions, "true=1;false=0");
            if (pCommandTimeout > 0)
                cfg.SetProperty(NHibernate.Cfg.Environment.CommandTimeout, pCommandTimeout.ToString());
            cfg.AddAssembly(typeof(nHibernateSession).Assembly);
            return cfg;
        }

        private static string ConnectionString(string pPath)
        {
            return "Data Source=" + pPath + ";Version=3;";
        }

        /// <summary>Creates the database file from the shipped schema when it does not exist yet.</summary>
        private static void EnsureDatabase(string pPath)
        {
            if (File.Exists(pPath)) return;

            string dir = Path.GetDirectoryName(pPath);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);

            string schema;
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(SchemaResource))
            using (StreamReader reader = new StreamReader(s))
            {
                schema = reader.ReadToEnd();
            }

            try
            {
                using (Mono.Data.Sqlite.SqliteConnection conn = new Mono.Data.Sqlite.SqliteConnection(ConnectionString(pPath)))
                {
                    conn.Open();
                    using (var tx = conn.BeginTransaction())
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.Transaction = tx;
                        cmd.CommandText = schema;
                        cmd.ExecuteNonQuery();
                        tx.Commit();
                    }
                }
            }
            catch
            {
                // An empty file left behind would count as an existing database next time.
                File.Delete(pPath);
                throw;
            }
        }
    }
}
