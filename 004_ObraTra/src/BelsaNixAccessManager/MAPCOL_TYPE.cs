namespace ObraTra.BelsaNixAccessManager
{
    /// <summary>
    /// The user field that a column of an imported CSV file is mapped to. The mapping table keeps
    /// it as text and reads it back by name.
    /// </summary>
    public enum MAPCOL_TYPE
    {
        USER_ID,
        PASSWORD,
        LAST_NAME,
        FIRST_NAME,
        OTHER_NAME,
        HIDSITE,
        CARD_SN
    }
}
