namespace AccessManagerCore
{
    /// <summary>Facts about the data layer itself, shown on the about pages.</summary>
    public class Common
    {
        /// <summary>The version of the AccessManagerCore assembly that is loaded.</summary>
        public static string getCoreVersion()
        {
            return typeof(Common).Assembly.GetName().Version.ToString();
        }
    }
}
