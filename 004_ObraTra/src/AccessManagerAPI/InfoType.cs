namespace ObraTra.AccessManagerAPI
{
    /// <summary>
    /// The status kind of an update result of the web API (GroupUpdateStatus, DeptUpdateStatus),
    /// with the web API's own members in its order.
    /// </summary>
    public enum InfoType
    {
        INFO,
        ERROR,
        WARNING,
        DEBUG,
    }
}
