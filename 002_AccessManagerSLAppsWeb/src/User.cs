using System.ServiceModel.DomainServices.Server.ApplicationServices;

namespace AccessManager_SL_Apps.Web
{
    /// <summary>
    /// As a simple logon service this user entity just holds the minimum set of data.
    /// </summary>
    public class User : UserBase
    {
        /// <summary>
        /// Gets the friendly name if specified, otherwise the user name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (!string.IsNullOrEmpty(this.FriendlyName))
                {
                    return this.FriendlyName;
                }
                return this.Name;
            }
        }

        public string FriendlyName { get; set; }
    }
}
