/*
 * Stores and serves prebuilt SQL sync packages for each terminal and sync type through a
 * SyncDBDAO. getSQLDumpPackage returns a package's bytes and then removes its sync entry, so each
 * package is handed out once. getRegistrationPackage fetches a registration package and then marks
 * the terminal unsynced for the given type. DumpPackage2SQLite writes a package as UTF-8 text to a
 * per-terminal file under the site's tmp folder. GetSync and DeleteSync log and swallow errors,
 * while SaveSync rethrows.
 */
using AccessManagerCore;
using log4net;
using System;
using System.IO;
using System.Reflection;
using NHibernate;
using NHibernate.Context;
using System.Data.SqlServerCe;
using System.Web;
using System.Data;
using System.Text;


namespace AMWebService
{
    public class SyncDBController : BaseController
    {
        //create final logger
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        private SyncDBDAO _syncDBAccess;
        /// <summary>
        /// In this class the session is used only to build the DAO.
        /// </summary>
        private nHibernateSession _nSession;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _syncDBAccess.Dispose();
            }
        }

        public SyncDBController(nHibernateSession nSession)
        {
            _nSession               = nSession;
            _syncDBAccess           = new SyncDBDAO(_nSession.SessionFactory);
        }

        /// <summary>
        /// Returns null both when no row exists and when the lookup throws, so a caller cannot tell
        /// the two apart.
        /// </summary>
        private SyncDBMap GetSync(string pTerminalID, syncType pSyncType)
        {
            SyncDBMap sdbm = null;
            try
            {
                Log.Info("GetSync with terminalID: [" + pTerminalID + "]");
                sdbm = _syncDBAccess.GetSync(pTerminalID, pSyncType);
            }
            catch (Exception e)
            {
                Log.Info("GetSync exception: " + e.Message);
            }
            return sdbm;
        }
        
        public void DeleteSync(SyncDBMap pSyncMap)
        {
            try
            {
                _syncDBAccess.Delete(pSyncMap);
            }
            catch(Exception e)
            {
                Log.Info("DeleteSync exception: " + e.Message);
            }
        }
        
        /// <summary>
        /// A failed save is logged and rethrown, so the caller does not take the package as saved.
        /// </summary>
        public void SaveSync(SyncDBMap pSyncMap)
        {
            try
            {
                _syncDBAccess.Save(pSyncMap);
            } 
            catch(Exception e )
            {
                Log.Error("SaveSync exception: " + e.Message);
                throw;
            }
        }

        public void DumpPackage2SQLite(SyncDBMap syncMap, string terminalID)
        {
            // Relies on HttpContext.Current, so it only works while a web request is being
            // handled.
            string basePath = HttpContext.Current.Server.MapPath("~/tmp");
            //create directory if doesn't exists            
            string userdir = Path.GetFullPath(Path.Combine(basePath, terminalID));
            string baseDir = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Both paths are fully resolved and the base ends with a separator, so only folders
            // inside tmp pass: with base C:\site\tmp\, a terminalID of ..\etc resolves to
            // C:\site\etc and is rejected, and so is a sibling folder such as tmp2.
            if (!userdir.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid terminal ID.", "terminalID");
            }
            Directory.CreateDirectory(userdir);

            //add file to directory
            string filePath = Path.Combine(userdir, "dbdump.sql");

            // FileMode.Create overwrites any dbdump.sql already in the folder.
            FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);

            byte[] buff = new byte[syncMap.SyncPackage.Length];                
            buff = syncMap.SyncPackage;
            // The package bytes are decoded as UTF-8 and written back out through the
            // StreamWriter's default UTF-8 encoding.
            string sqlStr = System.Text.Encoding.UTF8.GetString(buff);
            sw.Write(sqlStr);

            // close file
            sw.Close();
            sw.Dispose();
        }
        
        public byte[] getRegistrationPackage(string pTerminalID, syncType Ptype)
        {
            byte[] sqlDump = null;
            sqlDump = _syncDBAccess.RegistrationPackage(pTerminalID);

            // This DAO uses the shared nHibernateSession.Instance, not the session given to the
            // constructor, and the unsync happens only after the package has been fetched.
            TerminalDAO _tDAO = new TerminalDAO(nHibernateSession.Instance);
            _tDAO.UnSync(pTerminalID, Ptype);
                        
            return sqlDump;
        }
        
        public byte[] getSQLDumpPackage(string pTerminalID, syncType pSyncType)
        {
            byte[] sqlDump = null;
            // This returns null if no sync row exists.
            SyncDBMap syncMap = _syncDBAccess.GetSync(pTerminalID, pSyncType);
            if (syncMap == null)
            {
                return null;
            }
            sqlDump = syncMap.SyncPackage;
            // The sync row is removed after it is read, so the next call returns the next pending
            // package, or null if none remains.
            _syncDBAccess.RemoveSyncDBSync(syncMap.ID);            
            return sqlDump;
        }
    }
}
