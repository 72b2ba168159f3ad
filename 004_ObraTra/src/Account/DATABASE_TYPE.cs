namespace ObraTra.Account
{
    /// <summary>
    /// The kind of database server a setup row points at. The numbers are the ones stored in the
    /// DatabaseType column of access_database_setup, in the order of StoredProcedures.DatabaseType.
    /// </summary>
    public enum DATABASE_TYPE
    {
        SQLSERVER = 0,
        SQLEXPRESS = 1,
        ORACLE = 2,
        MYSQL = 3
    }
}
