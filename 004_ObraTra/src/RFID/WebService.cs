/*
 * Supplies one shared proxy for the RFID web service. It is created on first use, with its
 * endpoint read from the first line of rfidWsUrl.txt in a BelsaNix\AccessManager folder under the
 * machine-wide application data directory. If the file is missing, empty or unreadable, the proxy
 * gets an empty URL.
 */
using System;
using System.IO;
using ObraTra.RFIDService;

namespace ObraTra.RFID
{
    public class WebService
    {
        private const string fileName = "rfidWsUrl.txt";
        private const string programDataSubFolder = @"BelsaNix\AccessManager";
        private static RFIDService.RFIDService _Svc;

        #region Current Session

        public static RFIDService.RFIDService RFIDWebService
        {
            get
            {
                // Created once per application domain; later edits to the file are not seen by
                // this static instance.
                if (_Svc == null)
                {
                    _Svc = new RFIDService.RFIDService();
                    // ReadFile fills error on failure, but it is not checked here, so an empty URL
                    // is assigned as is.
                    string error = null;
                    string url = ReadFile(ref error);
                    _Svc.Url = url;
                }

                return _Svc;
            }

        }

        private static string ReadFile(ref string error)
        {
            string url = string.Empty;

            string programDataPath =
            System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            programDataPath = System.IO.Path.Combine(programDataPath, programDataSubFolder);
            string filePath = System.IO.Path.Combine(programDataPath, fileName);
            StreamReader streamReader = null;
            try
            {
                FileInfo f = new FileInfo(filePath);
                if (f.Exists)
                {
                    streamReader = new StreamReader(filePath);

                    // A zero-length file leaves url empty; only the first line is used and later
                    // lines are ignored.
                    if (!streamReader.EndOfStream)
                    {
                        url = streamReader.ReadLine();
                    }
                }
            }
            catch (System.Exception e)
            {
                error = e.Message;
                return string.Empty;
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Close();
                }
            }

            return url;
        }
        #endregion
    }
}
