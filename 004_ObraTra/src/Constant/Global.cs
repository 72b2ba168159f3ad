namespace ObraTra.Constant
{
    /// <summary>
    /// The log titles (the first argument of AppLogClass.WriteLog) that the pages name through
    /// constants, the same texts other pages write as literals.
    /// </summary>
    public static class Global
    {
        public const string AccessManager = "AccessManager";
        public const string ControlPanel = "ControlPanel";
    }
}
