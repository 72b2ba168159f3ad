namespace ObraTra.BelsaNixAccessManager
{
    /// <summary>
    /// The user status flag that a bulk edit turns on or off.
    /// </summary>
    public enum STATUS_TYPE
    {
        ACTIVE,
        PASSWORD,
        FINGERPRINT,
        AUTOMATCH,
        SMARTCARD,
        FPLEVEL
    }
}
