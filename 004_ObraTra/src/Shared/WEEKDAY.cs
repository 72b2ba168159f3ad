namespace ObraTra.Shared
{
    /// <summary>
    /// A day of a weekly schedule. The number is the stored day and the index into the eight
    /// per-day slots: Sunday 0 to Saturday 6, then the holiday schedule 7.
    /// </summary>
    public enum WEEKDAY
    {
        SUNDAY = 0,
        MONDAY = 1,
        TUESDAY = 2,
        WEDNESDAY = 3,
        THURSDAY = 4,
        FRIDAY = 5,
        SATURDAY = 6,
        HOLIDAY = 7
    }
}
