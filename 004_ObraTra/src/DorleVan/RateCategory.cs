namespace ObraTra.DorleVan
{
    /// <summary>
    /// The RateCategory column of timeatt_shifts_rate: 1 is a basic rate for one shift day (shown
    /// as its weekday), any other is overtime (shown as 'OT').
    /// </summary>
    public enum RateCategory
    {
        Basic = 1,
        Overtime = 2
    }
}
