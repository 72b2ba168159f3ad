namespace ObraTra.Account
{
    /// <summary>
    /// The outcome of checking the main or demo activation key. Kept in the session by name.
    /// </summary>
    public enum ACTIVATION_STATUS
    {
        NONE = 0,
        VALID_KEY,
        VALID_MAIN,
        EXPIRED_MAIN,
        VALID_DEMO,
        EXPIRED_DEMO,
        NO_DEMO_KEY
    }
}
