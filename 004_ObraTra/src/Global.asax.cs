/*
 * Application hooks for the site, of which only two do work: one sets the session timeout when a
 * session starts, and the other applies the culture named by the Language cookie before each page
 * handler runs.
 */
#region Using Directives

using System;
using System.Globalization;
using System.Threading;
using System.Web;

#endregion // Using Directives

namespace ObraTra
{
    /// <summary>
    /// Application level events
    /// </summary>
    public partial class Global : HttpApplication
    {
        private void Application_Start(object sender, EventArgs e)
        {
        }

        private void Application_End(object sender, EventArgs e)
        {
        }

        private void Application_Error(object sender, EventArgs e)
        {
        }

        private void Session_Start(object sender, EventArgs e)
        {
            // Session.Timeout is measured in minutes.
            Session.Timeout = 10;
        }

        private void Session_End(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Apply the language stored in the "Language" cookie to the current request
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Application_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            HttpCookie languageCookie = Request.Cookies["Language"];
            if (languageCookie != null && languageCookie.Value != null)
            {
                try
                {
                    // CreateSpecificCulture maps a neutral name such as "fr" to a specific culture
                    // for formatting, while the UI culture takes the name as given; an unknown
                    // name throws, and the exception is rethrown, failing the request.
                    Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(languageCookie.Value);
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(languageCookie.Value);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
    }
}
