namespace ObraTra.Account
{
    /// <summary>
    /// The id of a key row of access_license_key; the number is also the key type written into a
    /// key. A key without a type counts as "1", the main key.
    /// </summary>
    public enum ACCESS_KEY
    {
        MAIN = 1,
        DEMO = 2,
        RFID = 3
    }
}
