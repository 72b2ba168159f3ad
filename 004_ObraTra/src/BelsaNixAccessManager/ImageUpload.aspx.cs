/*
 * Writes raw file bytes straight to the response output stream when the request carries an
 * ImageFile value, and sends nothing otherwise.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

namespace ObraTra.BelsaNixAccessManager
{
    public class ImageUpload : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            byte[] imgByteArray = null;

            string serverPath = AppDomain.CurrentDomain.BaseDirectory;

            if (this.Page.Request["ImageFile"] != null)
            {
                imgByteArray = ReadByteArrayFromFile(serverPath);
                Response.OutputStream.Write(imgByteArray, 0, imgByteArray.Length);
            }
        }

        /// <summary>
        /// Opens the path read-only, takes its length from FileInfo and reads that many bytes in
        /// one call. The length is cast to int, and a missing path throws from FileMode.Open.
        /// </summary>
        public byte[] ReadByteArrayFromFile(string fileName)
        {
            byte[] buff = null;
            FileStream fs = new FileStream(fileName,
                                           FileMode.Open,
                                           FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            long numBytes = new FileInfo(fileName).Length;
            buff = br.ReadBytes((int)numBytes);
            return buff;
        }
    }
}
