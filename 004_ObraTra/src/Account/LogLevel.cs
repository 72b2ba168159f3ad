namespace ObraTra.Account
{
    /// <summary>
    /// The level of an app_log entry, stored as its number in the Level column.
    /// </summary>
    public enum LogLevel
    {
        INFO = 0,
        ERROR = 1,
        EXCEPTION = 2
    }
}
