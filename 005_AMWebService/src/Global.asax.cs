using System;
using System.Web;

namespace AMWebService
{
    /// <summary>
    /// Reads the log4net section of web.config once, so the loggers of the services and
    /// controllers write where it says.
    /// </summary>
    public class Global : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            log4net.Config.XmlConfigurator.Configure();
        }
    }
}
