/*
 * Writes image bytes straight to the response, picking the source from the request: an ImageFile
 * name is read from the common folder, otherwise a UserID is looked up and its stored photo is
 * sent. File reads go through ReadByteArrayFromFile, which swaps in the no_image.gif placeholder
 * when a file is absent, and a failed user lookup also sends the placeholder.
 */
namespace ObraTra.BelsaNixAccessManager
{
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.IO;

    ///<summary>
    ///Gets the user's image.
    ///</summary>
    public class Getimage : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// Load the user's image.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            string defaultPhoto = AppDomain.CurrentDomain.BaseDirectory + "\\Images\\" +"no_image.gif";
            byte[] buffer = null;

            if (this.Page.Request["ImageFile"] != null)
            {
                string imageName = this.Page.Request["ImageFile"].ToString();
                string targetFile = Account.AppLogClass.commonFolder + "\\" + imageName;
                string baseFolder = Path.GetFullPath(Account.AppLogClass.commonFolder + "\\");
                // Both paths are resolved to absolute form, so a name such as "..\\other.gif" that
                // climbs out of the common folder no longer starts with the folder's prefix and is
                // replaced by the placeholder.
                if (!Path.GetFullPath(targetFile).StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase)) targetFile = defaultPhoto;
                buffer = ReadByteArrayFromFile(targetFile);

                Response.OutputStream.Write(buffer, 0, buffer.Length);
                // ImageFile takes precedence, so when it is present the UserID branch is never
                // reached.
                return;
            }

            if (this.Page.Request["UserID"] != null)
            {
                string userId = this.Page.Request["UserID"].ToString();

                Account.AccessError AccErr = new Account.AccessError();
                AccessManagerCore.UserMap uRet = UserClass.GetUserByUserID(userId, AccErr);
                if (!AccErr.NoErrorStatus)
                {
                    Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, "GetUserByUserID(Getimage) error: " + AccErr.ErrorMessage);
                    buffer = ReadByteArrayFromFile(defaultPhoto);
                    Response.OutputStream.Write(buffer, 0, buffer.Length);
                    return;
                }
                // A user found without a photo, or a request with neither parameter, leaves the
                // response body empty.
                if (uRet != null && uRet.UserPhoto != null)
                {
                    Response.OutputStream.Write(uRet.UserPhoto, 0, uRet.UserPhoto.Length);
                }
            }
        }

        /// <summary>
        /// Read the file
        /// </summary>
        public byte[] ReadByteArrayFromFile(string fileName)
        {
            byte[] buff = null;
            if (!File.Exists(fileName))
            {
                // A name that passes the folder check but does not exist still yields the
                // placeholder image.
                fileName = AppDomain.CurrentDomain.BaseDirectory + "Images\\" + "no_image.gif";
            }
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            Int64 numBytes = new FileInfo(fileName).Length;
            // The length comes from FileInfo and is cast to int before the whole file is read in
            // one call.
            buff = br.ReadBytes((int)numBytes);
            fs.Close();
            return buff;
        }
    }
}
