/*
 * Static helpers for the access manager: packing a directory tree into a tar file, loading a whole
 * file into memory, converting between DateTime and Unix seconds, Blowfish CFB decryption of a
 * message with a text key, and finding a local IPv4 address. The only shared state is the fixed
 * temp folder path. That folder is created lazily by getTempFolder. None of the helpers depends on
 * another having been called first.
 */
using System;
using System.IO;
using System.Text;
using WSBelsaNixAM;
using System.Net;

using ICSharpCode.SharpZipLib.Tar;
using System.Security.Cryptography;
using System.Xml.Serialization;

using BlowfishNET;

namespace ObraTra.BelsaNixAccessManager
{
    public class Utility
    {
        /// <summary>
        /// Built once from the machine-wide application data folder, using backslash separators;
        /// getTempFolder creates it on demand.
        /// </summary>
        private static string tmpFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\BelsaNix\\AccessManager\\tmp";

        /// <summary>
        /// Creates or overwrites the tar file. Leaving the inner using disposes the archive, which
        /// writes the closing tar records before the file stream itself closes.
        /// </summary>
        public static void CreateTar(string outputTarFilename, string sourceDirectory)
        {
            using (System.IO.FileStream outputStream = new System.IO.FileStream(outputTarFilename, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
            {
                using (ICSharpCode.SharpZipLib.Tar.TarArchive tarArchive = ICSharpCode.SharpZipLib.Tar.TarArchive.CreateOutputTarArchive(outputStream))
                {
                    // Add all files in directory.
                    AddDirectoryFilesToTar(tarArchive, sourceDirectory, true);
                }
            }
        }
        private static void AddDirectoryFilesToTar(TarArchive tarArchive, string sourceDirectory, bool recurse)
        {
            // Subdirectories are walked depth-first before this directory's own files, so files in
            // deeper folders come earlier in the archive.
            if (recurse)
            {
                string[] directories = System.IO.Directory.GetDirectories(sourceDirectory);
                foreach (string directory in directories)
                    AddDirectoryFilesToTar(tarArchive, directory, recurse);
            }

            // Write each file to the tar.
            string[] filenames = System.IO.Directory.GetFiles(sourceDirectory);
            foreach (string filename in filenames)
            {
                // CreateEntryFromFile takes the entry name from the file path; no path is
                // rewritten here.
                TarEntry tarEntry = TarEntry.CreateEntryFromFile(filename);
                tarArchive.WriteEntry(tarEntry, true);
            }
        }

        public static byte[] FileToByteArray(string _FileName)
        {
            byte[] _Buffer = null;
            try
            {
                FileStream _FileStream =
                    new FileStream(_FileName, FileMode.Open, FileAccess.Read);
                BinaryReader _BinaryReader = new BinaryReader(_FileStream);
                // The whole file is read in a single ReadBytes call whose size comes from
                // FileInfo.Length.
                long _TotalBytes = new System.IO.FileInfo(_FileName).Length;
                _Buffer = _BinaryReader.ReadBytes((Int32)_TotalBytes);
                _FileStream.Close();
                _FileStream.Dispose();
                _BinaryReader.Close();
            }
            catch (Exception _Exception)
            {
                throw _Exception;
            }
            return _Buffer;
        }

        public static uint Convert2Time_t(DateTime dtm)
        {
            // Seconds are counted from 1970-01-01 00:00, so 1970-01-02 00:00 gives 86400.
            // Convert.ToUInt32 rounds the double and throws OverflowException if the result falls
            // outside the uint range.
            DateTime localtime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            TimeSpan secs = dtm - localtime;
            uint time = Convert.ToUInt32(Math.Abs(secs.TotalSeconds));
            return time;
        }

        public static DateTime Convert2DateTime(long time_t)
        {
            Double lc_Time = Convert.ToDouble(time_t);
            // Adds time_t seconds to 1970-01-01, so 86400 yields 1970-01-02 00:00:00.
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            dt = dt + TimeSpan.FromSeconds(lc_Time);
            dt.ToLocalTime();
            return dt;
        }

        //Decrypt the event msg with magic string.
        public static string Decrypt(string magic, byte[] data)
        {
            // CFB decryption produces exactly as many bytes as it consumes, so the output buffer
            // matches the input length; for example, a 13-byte message gives 13 bytes.
            byte[] ret = new byte[data.Length];
            // Every UTF-8 byte of magic is used as the Blowfish key.
            byte[] key = Encoding.UTF8.GetBytes(magic);
            BlowfishCFB fish = new BlowfishCFB(key, 0, key.Length);
            fish.Decrypt(data, 0, ret, 0, data.Length);
            string val = Encoding.UTF8.GetString(ret);
            return val;
        }

        public static string getTempFolder()
        {
            // CreateDirectory also builds any missing parent folders, so the first call sets up
            // the whole path.
            if (!Directory.Exists(tmpFolder))
            {
                Directory.CreateDirectory(tmpFolder);
            }

            return tmpFolder;
        }

        public static string GetIPAddress()
        {
            string strHostName = System.Net.Dns.GetHostName();
            string ipaddress="";
            System.Net.IPHostEntry addrs = System.Net.Dns.GetHostEntry(strHostName); 
 
            // Returns the first address without a colon, that is, the first IPv4 address. If every
            // address is IPv6, the last one is returned, and an empty list gives an empty string.
            foreach (System.Net.IPAddress addr in addrs.AddressList)
            {
               ipaddress = addr.ToString();
               if (ipaddress.IndexOf(":") == -1) //Ignore IPv6 address
                   break;
            }

            return ipaddress;
        }
    }
}
