using System;
using log4net;

namespace AccessManagerCore.LogMe
{
    /// <summary>The log4net logger the DAO classes write their warnings and errors to.</summary>
    public static class DaoLog
    {
        public static readonly ILog Log = LogManager.GetLogger(typeof(DaoLog));

        public static void Error(string pWhere, Exception pEx)
        {
            Log.Error(pWhere + ": " + pEx.Message, pEx);
        }
    }
}
