/*
 * Writes an image into the response body. With an ID it uses the photo stored on an event log
 * entry; with a UserID it uses that user's photo; otherwise it uses the no_image.gif placeholder
 * read from disk. A missing photo also falls back to the placeholder. If a lookup reports an
 * error, the page logs it and returns without writing any image. The content type is always
 * image/gif, whatever format the stored bytes have.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using ObraTra.Account;
using System.IO;
using AccessManagerCore;

namespace ObraTra.BelsaNixAccessManager
{
    public partial class ImageGrabber : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            byte[] lPhoto=null;
            String lFilePath = AppDomain.CurrentDomain.BaseDirectory + "\\Images\\no_image.gif";

            // ID is checked first, so a request that carries both ID and UserID serves the event
            // log photo.
            if (Page.Request["ID"] != null)
            {
                String lPhotoID = Page.Request["ID"].ToString();

                AccessError lError = new AccessError();

                // The ID query value must be numeric text for Convert.ToInt32 to accept it.
                EventLogsMap lEventLogsMap= EventLogClass.GetLogByID(Convert.ToInt32(lPhotoID), lError);

                if (!lError.NoErrorStatus)
                {
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "GetLogByTimestampAndTerminalSN error: " + lError.ErrorMessage);
                    return;
                }

                // An empty array counts as no photo here. The user branch below tests only for
                // null.
                if (lEventLogsMap.Photo != null && lEventLogsMap.Photo.Length > 0)
                {
                    lPhoto = lEventLogsMap.Photo;
                }
                else
                {
                    lPhoto = ReadByteArrayFromFile(lFilePath);
                }

            }
            else if (Page.Request["UserID"] != null)
            {
                String lUserID = Page.Request["UserID"].ToString();

                AccessError lError = new AccessError();

                UserMap lUserMap =  UserClass.GetUserByUserID(lUserID, lError);

                if (!lError.NoErrorStatus)
                {
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "GetUserByUserID error: " + lError.ErrorMessage);
                    return;
                }

                if (lUserMap != null && lUserMap.UserPhoto != null)
                {
                    lPhoto = lUserMap.UserPhoto;
                }
                else
                {
                    lPhoto = ReadByteArrayFromFile(lFilePath);
                }
            
            }
            else
            lPhoto = ReadByteArrayFromFile(lFilePath);

            
            Response.ContentType = "image/gif";
            // The whole byte array, whether photo or placeholder, is written in one call.
            Response.OutputStream.Write(lPhoto, 0,lPhoto.Length);
            
        }
        public byte[] ReadByteArrayFromFile(string fileName)
        {
            byte[] buff = null;
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            // The length comes from FileInfo and is cast to int, so the single ReadBytes call
            // covers the whole file only when it is under 2 GB.
            long numBytes = new FileInfo(fileName).Length;
            buff = br.ReadBytes((int)numBytes);
            return buff;
        }

    }
}
