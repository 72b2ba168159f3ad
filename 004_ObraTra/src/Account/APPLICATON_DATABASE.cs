namespace ObraTra.Account
{
    /// <summary>
    /// Which database setup row of access_database_setup is meant: its ApplicationID. The access
    /// manager row is ApplicationID 1 (the web API reads it by that number), the report row follows.
    /// </summary>
    public enum APPLICATON_DATABASE
    {
        ACCESSMANAGER = 1,
        REPORT = 2
    }
}
