/*
 * Static helpers shared across the service. They cover fixed data folder paths under the common
 * application data directory, IPv4 lookup for the local host, tar packing of a directory tree and
 * whole-file reading. They also convert between DateTime and seconds since 1970, decrypt a byte
 * array to text with Blowfish CFB, copy bytes through pointers with bounds checks and build the
 * configuration database connection string. The path fields are computed once when the type is
 * first used, and getTempFolder creates the temporary folder on demand.
 */
using System;
using System.Net;
using System.Text;
using System.IO;

using ICSharpCode.SharpZipLib.Tar;

namespace AMWebService
{
    public class Utility
    {
        public static string smsFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                               @"\BelsaNix\AccessManager\SMStexts\";
        public static string emailFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                               @"\BelsaNix\AccessManager\Emailtexts\";
        private static string tmpFolder =
               Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
               @"\BelsaNix\AccessManager\tmp";
        public static string commonFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                               @"\Belsanix\AccessManager";
        /// <summary>
        /// Static initializers run in textual order, so this depends on commonFolder being declared
        /// above it.
        /// </summary>
        public static string controlDatabaseFile = commonFolder + @"\AccessManager_Config";

        public static string getTempFolder()
        {
            // The folder is created the first time it is asked for, so callers can write into the
            // returned path directly.
            if (!Directory.Exists(tmpFolder))
            {
                Directory.CreateDirectory(tmpFolder);
            }
            return tmpFolder;
        }

        public static string GetIPAddress()
        {
            string strHostName = System.Net.Dns.GetHostName();
            string ip = "";
            System.Net.IPHostEntry ipEntry = System.Net.Dns.GetHostEntry(strHostName);
            // Returns the first address whose text has no colon, which is the first IPv4 one. If
            // none is found, the last address scanned is returned even when it is IPv6, and an
            // empty list gives an empty string.
            foreach (System.Net.IPAddress ipAddress in ipEntry.AddressList)
            {
                ip = ipAddress.ToString();
                if (ip.IndexOf(":") == -1) break;
            }
            return ip;
        }

        public static System.Collections.ArrayList GetAllIPAddress()
        {
            string strHostName = System.Net.Dns.GetHostName();
            System.Collections.ArrayList ipRetList = new System.Collections.ArrayList();
            string ip;
            System.Net.IPHostEntry ipEntry = System.Net.Dns.GetHostEntry(strHostName);
            foreach (System.Net.IPAddress ipAddress in ipEntry.AddressList)
            {
                ip = ipAddress.ToString();
                // Only colon-free, IPv4 addresses are collected; the list is empty if the host has
                // none.
                if (ip.IndexOf(":") == -1 ) ipRetList.Add(ipAddress.ToString());
            }
            return ipRetList;
        }

        public static void CreateTar(string outputTarFilename, string sourceDirectory)
        {
            // FileMode.Create overwrites an existing archive, and the nested usings close the
            // archive and stream even if adding files throws.
            using (FileStream fileStream = new FileStream(outputTarFilename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                using (TarArchive tarArchive = TarArchive.CreateOutputTarArchive(fileStream))
                {
                    AddDirectoryFilesToTar(tarArchive, sourceDirectory, true);
                }
            }
        }

        public static void AddDirectoryFilesToTar(TarArchive tarArchive, string sourceDirectory, bool recurse)
        {
            // Subdirectories are processed before the files of the current directory, so deeper
            // files are written into the archive ahead of their parents' files.
            if (recurse)
            {
                // Optionally, Process the list of subdirectories.
                string[] subdirectoryEntries = Directory.GetDirectories(sourceDirectory);
                foreach (string subdirectory in subdirectoryEntries)
                    AddDirectoryFilesToTar(tarArchive, subdirectory, recurse);
            }

            string[] filenames = Directory.GetFiles(sourceDirectory);
            foreach (string filename in filenames)
            {
                TarEntry tarEntry = TarEntry.CreateEntryFromFile(filename);

                tarArchive.WriteEntry(tarEntry, true);
            }
        }

        public static byte[] FileToByteArray(string _FileName)
        {
            byte[] _Buffer = null;
            FileStream _FileStream = null;
            BinaryReader _BinaryReader = null;

            // The length comes from FileInfo and ReadBytes reads that many bytes, returning fewer
            // only if the stream ends early.
            try
            {
                // Open file for reading
                _FileStream = new FileStream(_FileName, FileMode.Open, FileAccess.Read);

                // attach filestream to binary reader
                _BinaryReader = new BinaryReader(_FileStream);

                // get total byte length of the file
                long _TotalBytes = new FileInfo(_FileName).Length;

                // read entire file into buffer
                _Buffer = _BinaryReader.ReadBytes((Int32)_TotalBytes);

            }
            catch (Exception _Exception)
            {
                throw _Exception;
            }
            finally
            {
                // close file reader
                if (_FileStream != null)
                {
                    _FileStream.Close();
                    _FileStream.Dispose();
                    _BinaryReader.Close();
                }
            }

            return _Buffer;
        }

        public static UInt32 Convert2Time_t(DateTime dtm)
        {
            // Seconds are counted from midnight at the start of 1970, ignoring DateTime.Kind.
            // Math.Abs makes earlier times positive, so one day after and one day before the base
            // both give 86400. Convert.ToUInt32 rounds fractional seconds and throws
            // OverflowException above UInt32.MaxValue.
            DateTime dateBase = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            TimeSpan ts = dtm - dateBase;
            UInt32 ret = Convert.ToUInt32(Math.Abs(ts.TotalSeconds));

            return ret;
        }

        public static DateTime ConvertTime(double pTime)
        {
            DateTime basetime = new DateTime(1970, 1, 1);
            DateTime ret = DateTime.MinValue;

            // Reverses Convert2Time_t for non-negative input: 86400 gives one day after the 1970
            // base, with Kind Unspecified; the MinValue start is always overwritten.
            ret = basetime + TimeSpan.FromSeconds(pTime);

            return ret;
        }

        public static string Decrypt(string magic, byte[] data)
        {
            byte[] output = new byte[data.Length];

            // The key is the UTF-8 bytes of magic, and the whole data array is decrypted into a
            // buffer of the same length, which is then read as UTF-8 text.
            byte[] MAGIC = System.Text.Encoding.UTF8.GetBytes(magic);

            BlowfishNET.BlowfishCFB bcfb = new BlowfishNET.BlowfishCFB(MAGIC, 0, MAGIC.Length);

            bcfb.Decrypt(data, 0, output, 0, data.Length);
            string retstr = System.Text.Encoding.UTF8.GetString(output);

            return retstr;
        }

        /// <summary>
        /// Provides a custom method for copying from one array to another.  Uses unsafe code for performance.
        /// </summary>
        public static unsafe void Copy(byte[] src, int srcIndex, byte[] dst, int dstIndex, int count)
        {
            // Null arrays and negative indexes or count are rejected first. Each array must then
            // have count bytes of room past its index, so the pointer loops below stay inside both
            // arrays.
            if (src == null || srcIndex < 0 ||
                dst == null || dstIndex < 0 || count < 0)
            {
                throw new System.ArgumentException();
            }

            int srcLen = src.Length;
            int dstLen = dst.Length;
            if (srcLen - srcIndex < count ||
                dstLen - dstIndex < count)
            {
                throw new System.ArgumentException();
            }

            // The following fixed statement pins the location of the src and dst objects
            // in memory so that they will not be moved by garbage collection.
            fixed (byte* pSrc = src, pDst = dst)
            {
                // With count 10, the first loop copies two 4-byte ints (8 bytes) and the second
                // copies the remaining 2 bytes one at a time.
                byte* ps = pSrc + srcIndex;
                byte* pd = pDst + dstIndex;

                // Loop over the count in blocks of 4 bytes, copying an integer (4 bytes) at a time:
                for (int i = 0; i < count / 4; i++)
                {
                    *((int*)pd) = *((int*)ps);
                    pd += 4;
                    ps += 4;
                }

                // Complete the copy by moving any bytes that weren't moved in blocks of 4:
                for (int i = 0; i < count % 4; i++)
                {
                    *pd = *ps;
                    pd++;
                    ps++;
                }
            }
        }

        public static String GetConfigConnectionString()
        {
            // The data source is the configuration database path that controlDatabaseFile gets
            // when the type is initialised.
            return "Data Source= " + Utility.controlDatabaseFile + "; Max Buffer Size=1024;Persist Security Info=False;";
        }
    }
}
