/*
 * Gathers standalone helpers: packing a directory tree into a tar file, reading a whole file into
 * memory, converting between DateTime and Unix epoch seconds, Blowfish CFB decryption of a byte
 * payload into text, locating a shared temp folder and picking a host address. The only shared
 * state is the temp folder path, and no method has to be called before another.
 */
using System;
using System.Web;
using System.IO;
using System.Net;
using ICSharpCode.SharpZipLib.Tar;
using BlowfishNET;
using System.Text;

namespace AccessManagerWebAPI
{
    public class Utility
    {
        private static string tmpFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\BelsaNix\AccessManager\tmp";

        public static void CreateTar(string outputTarFilename, string sourceDirectory)
        {
            using (Stream outStream = new FileStream(outputTarFilename, FileMode.Create, FileAccess.Write, FileShare.None))
            using (TarArchive tarArchive = TarArchive.CreateOutputTarArchive(outStream))
            {
                AddDirectoryFilesToTar(tarArchive, sourceDirectory, true);
            }
        }

        /// <summary>
        /// Depth-first: the files of every subdirectory are written before the files of the
        /// directory itself, so deeper files come earlier in the archive.
        /// </summary>
        static void AddDirectoryFilesToTar(TarArchive tarArchive, string sourceDirectory, bool recurse)
        {
            // Recursively add sub-directories
            if (recurse)
            {
                string[] directories = Directory.GetDirectories(sourceDirectory);
                foreach (string directory in directories)
                    AddDirectoryFilesToTar(tarArchive, directory, recurse);
            }

            // Add files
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
            // The whole file is read in a single ReadBytes call whose size comes from
            // FileInfo.Length; any open or read error reaches the caller.
            try
            {
                // Open file for reading
                System.IO.FileStream _FileStream = new System.IO.FileStream(_FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);

                // attach filestream to binary reader
                System.IO.BinaryReader _BinaryReader = new System.IO.BinaryReader(_FileStream);

                // get total byte length of the file
                long _TotalBytes = new System.IO.FileInfo(_FileName).Length;

                // read entire file into buffer
                _Buffer = _BinaryReader.ReadBytes((Int32)_TotalBytes);

                // close file reader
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
            DateTime UnixBirthDay = new DateTime(1970, 1, 1, 0, 0, 0, 0);

            TimeSpan timedif = dtm - UnixBirthDay;
            // Math.Abs makes a date before the epoch give its distance as a positive count, e.g.
            // 1969-12-31 23:59:00 gives 60, the same as 1970-01-01 00:01:00; a count beyond the
            // uint range makes Convert.ToUInt32 throw OverflowException.
            uint time = Convert.ToUInt32(Math.Abs(timedif.TotalSeconds));
            return time;
        }

        public static DateTime Convert2DateTime(long time_t)
        {
            double d = Convert.ToDouble(time_t);
            DateTime UnixBirthDayUTC = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // Adds time_t seconds to midnight of 1 Jan 1970, so 86400 gives 2 Jan 1970 00:00.
            UnixBirthDayUTC = UnixBirthDayUTC + TimeSpan.FromSeconds(d);
            UnixBirthDayUTC.ToLocalTime();
            return UnixBirthDayUTC;
        }


        public static string Decrypt(string magic, byte[] data)
        {
            byte[] ori = new byte[data.Length];
            byte[] key = Encoding.UTF8.GetBytes(magic);
            // The key is the full UTF-8 byte array of magic.
            BlowfishCFB bf = new BlowfishCFB(key, 0, key.Length);
            bf.Decrypt(data, 0, ori, 0, data.Length);
            // The output buffer is exactly data.Length bytes and is decoded as UTF-8 text.
            String s = Encoding.UTF8.GetString(ori);
            return s;

        }

        public static string getTempFolder()
        {
            // The folder is created on first use, so callers can write into the returned path at
            // once.
            if (!Directory.Exists(tmpFolder))
            {
                Directory.CreateDirectory(tmpFolder);
            }
            return tmpFolder;
        }
        public static string GetIPAddress()
        {
            string strHostName = System.Net.Dns.GetHostName();
            string ipAddress = "";

            System.Net.IPHostEntry iphostentry = System.Net.Dns.GetHostEntry(strHostName);

            foreach (System.Net.IPAddress ipaddress in iphostentry.AddressList)
            {
                ipAddress = ipaddress.ToString();
                // Addresses whose text contains a colon are IPv6 forms; the loop stops at the
                // first one without a colon. If every address has one, the last address tried is
                // returned, and an empty address list returns "".
                if (ipAddress.IndexOf(":") == -1)
                    break;
            }
            return ipAddress;
        }

    }
}
