namespace ObraTra.Account
{
    /// <summary>
    /// The ApplicationID of a row of access_application. The report row is 1, the number the
    /// report master page checks.
    /// </summary>
    public enum APPLICATION_TYPE
    {
        REPORT = 1
    }
}
