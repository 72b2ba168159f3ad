/*
 * Serves a user's stored photo as a JPEG image over HTTP. The "id" query value is matched against
 * the UserID of entries in EventLogClass.currentlog, and the first match's UserMap.UserPhoto
 * supplies the bytes. When that entry has no user or no photo, the bytes of a local "no image"
 * file are used instead. The bytes are decoded to a Bitmap and re-encoded as JPEG into the
 * response. Any failure during the lookup ends the response with no image body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using System.Drawing;
using System.Data.SqlClient;
using System.Web.Services;
using AccessManagerCore;
using ObraTra.Account;

namespace ObraTra.BelsaNixAccessManager
{
    public class ShowImage : IHttpHandler
    {        
        /// <summary>
        /// Holds the photo bytes from the latest lookup; IsReusable is false, so each request gets
        /// its own instance and this field is not shared between requests.
        /// </summary>
        private byte[] photoimg = null;
        /// <summary>
        /// Absolute path under the application's base directory, read by noimgbyte.
        /// </summary>
        private  string noimgurl = AppDomain.CurrentDomain.BaseDirectory + "Images\\no_image.gif";

         public void ProcessRequest(HttpContext context)
         {         
            //Get the picture id from the querystring
            string id;
            // A request without an "id" value is rejected with an exception instead of returning
            // the placeholder image.
            if (context.Request.QueryString["id"] != null)
            {
                id = context.Request.QueryString["id"].ToString();
            }
            else 
            {
                throw new ArgumentException("No parameter specified");
            }

            //Fetch the pic and convert it to Bitmap
            Bitmap bmpImage = ConvertToBitmap(ShowAlbumImage(id));

            //Output bmpImage to screen
            if(bmpImage !=null)
            {
                // Output is always JPEG, whatever format the stored bytes or the placeholder GIF
                // had.
                bmpImage.Save(context.Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                bmpImage.Dispose();
            }

             // Reached whether or not an image was written, so a null bitmap gives an empty
             // response body.
             context.Response.End();
        }

         protected Bitmap ConvertToBitmap(byte[] bmp)
         {
             if (bmp != null)
             {
                // The Bitmap type converter builds the image from a byte array, so any format GDI+
                // can decode is accepted.
                System.ComponentModel.TypeConverter tc = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Bitmap));
                Bitmap bitmap = (Bitmap)tc.ConvertFrom(bmp);
                return bitmap;
             }
             return null;
         }


        /// <summary>
        /// get picture from the datalayer
        /// </summary>
        public byte[] ShowAlbumImage(string picid)
        {
            List<EventLogsMap> el = new List<EventLogsMap>();
            AccessError accError = new AccessError();

            try
            {
                // The match is an exact string comparison between UserID and the query value. Only
                // the first match, el[0], is used.
                el = EventLogClass.currentlog.FindAll(delegate(EventLogsMap events) { return events.UserID == picid; });

                if(el[0].UserMap != null)
                {
                    photoimg = el[0].UserMap.UserPhoto;

                    if (photoimg != null)
                    {
                        return photoimg;
                    }
                    else
                    {
                        return noimgbyte();
                    }
                }
                else
                {
                    return noimgbyte();
                }
               
            }
            catch
            {
                // With no matching entry, el[0] throws; this catch turns that, and any failure
                // loading the placeholder, into null.
                return null;
            }
            


        }

        private byte[] noimgbyte()
        {
            try
            {
                // 'Create the "no image available" image
                System.Drawing.Image img = System.Drawing.Image.FromFile(noimgurl);
                MemoryStream ms = new MemoryStream();
                // The placeholder is re-encoded as BMP in memory and later converted again to JPEG
                // by ProcessRequest.
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                return ms.ToArray();
            }
            catch (Exception ex)
            {            
                // Rethrows the exception, so a missing or unreadable placeholder file reaches the
                // catch in ShowAlbumImage.
                throw ex;
            }

          
        }       


        public bool IsReusable
        {
            // Returning false makes ASP.NET create a new handler for each request, which keeps the
            // photoimg field per request.
            get { return false; }
        }
    }
}
