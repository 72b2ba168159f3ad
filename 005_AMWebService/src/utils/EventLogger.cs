using System;
using System.IO;

namespace AMWebService.utils
{
    /// <summary>
    /// Writes errors to a daily text file beside the other AccessManager files, for failures that
    /// must be kept even when the log4net log is not configured.
    /// </summary>
    public static class EventLogger
    {
        private static readonly object m_lock = new object();

        public static void WriteToErrorLog(string msg, string stkTrace, string title)
        {
            string folder = Utility.commonFolder + @"\ErrorLog";
            string file = folder + @"\ErrorLog_" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            lock (m_lock)
            {
                Directory.CreateDirectory(folder);
                using (StreamWriter sw = new StreamWriter(file, true))
                {
                    sw.WriteLine("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "] " + title);
                    sw.WriteLine("Message: " + msg);
                    sw.WriteLine("StackTrace: " + stkTrace);
                    sw.WriteLine();
                }
            }
        }
    }
}
