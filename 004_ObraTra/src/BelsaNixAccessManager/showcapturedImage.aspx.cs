/*
 * Serves the photo captured with an event log entry as a JPEG over HTTP. The id query value is
 * parsed as a date and time and matched against the LocalTimeStamps of the entries in
 * EventLogClass.currentlog. The first match's photo, or a placeholder image when it has none,
 * becomes a Bitmap that is written to the response. Any failure during the lookup leaves the
 * response without an image body, and the response is ended either way.
 */
using System;
using System.IO;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

using AccessManagerCore;
using ObraTra.Account;
using ObraTra.Common;
using ObraTra.User;
using ObraTra.Alert;

namespace ObraTra.BelsaNixAccessManager
{
    public class ShowcapturedImage : IHttpHandler
    {
      /// <summary>
      /// Holds the photo just looked up. Because IsReusable is false, ASP.NET gives each request
      /// its own handler instance, so this field is not shared between requests.
      /// </summary>
      private byte[] photoimg;
      string noimgurl = AppDomain.CurrentDomain.BaseDirectory + "Images\\no_image.gif"; 

      public void ProcessRequest(HttpContext context)
      {
      String id;
      if (context.Request.QueryString["id"] != null)
      {
          id = context.Request.QueryString["id"].ToString();
      }
      else
      {
          // A missing id stops the request with an exception instead of falling back to the
          // placeholder.
          throw new ArgumentException("No parameter specified");
      }

      Bitmap Bmp = ConvertToBitmap(ShowAlbumImage(id));
      if (Bmp != null)
          {
              // Whatever format the stored bytes had, the image is re-encoded as JPEG here.
              Bmp.Save(context.Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);
              Bmp.Dispose();
          }
      context.Response.End();
     }

      protected Bitmap ConvertToBitmap(byte[] bmp)
      {
       if (bmp != null)
       {
         TypeConverter bmpConverter = TypeDescriptor.GetConverter(typeof(Bitmap));
         Bitmap adjustedImg = (Bitmap)bmpConverter.ConvertFrom(bmp);
         return adjustedImg;
       }
       return null;
      }

      public byte[] ShowAlbumImage(string localtimestamp)
      {

          List<EventLogsMap> logs = new List<EventLogsMap>();
          AccessError accessError = new AccessError();
          try
          {
           // An unparsable id, or no matching entry (logs[0] on an empty list), throws, and the
           // catch turns both into null, which ProcessRequest treats as no image. When several
           // entries share a timestamp, only the first is used.
           DateTime convertedtime = Convert.ToDateTime(localtimestamp);
           logs = EventLogClass.currentlog.FindAll(delegate(EventLogsMap events) { return events.LocalTimeStamps == convertedtime; });
           photoimg = logs[0].Photo;
            if (photoimg != null)
            return photoimg;
            else
            {
             return noimgbyte();
            }
         }
         catch { return null; }
     }


      private byte[] noimgbyte()
      {
           try
           {
               // The placeholder is read from the Images folder under the application base
               // directory and returned as BMP-encoded bytes.
               System.Drawing.Image noimg = System.Drawing.Image.FromFile(noimgurl);
               MemoryStream mStream = new MemoryStream();
               noimg.Save(mStream, System.Drawing.Imaging.ImageFormat.Bmp);
               return mStream.ToArray();
           }
           catch (Exception ex)
           {
               throw ex;
           }
      }

     public bool IsReusable
     {
         get { return false; }
     }
    }
}
