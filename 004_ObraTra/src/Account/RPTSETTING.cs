namespace ObraTra.Account
{
    /// <summary>
    /// The report whose saved search settings are read or written; each has its own column of
    /// the account's report settings (filo, inoutdetail, absentpresent, late, userstatus, fire,
    /// autoinout).
    /// </summary>
    public enum RPTSETTING
    {
        FILO,
        INOUTDETAIL,
        ABSENTPRESENT,
        LATE,
        USERSTATUS,
        FIRE,
        AUTOINOUT
    }
}
