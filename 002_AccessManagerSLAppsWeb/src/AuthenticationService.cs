using System;
using System.ServiceModel.DomainServices.Hosting;
using System.ServiceModel.DomainServices.Server;
using System.ServiceModel.DomainServices.Server.ApplicationServices;
using System.Web.Security;
namespace AccessManager_SL_Apps.Web
{
    // Domain service class to support ASP.NET application services.
    // See http://go.microsoft.com/fwlink/?LinkId=153907.
    [EnableClientAccess]
    public class AuthenticationService : DomainService, IAuthentication<User>
    {
        private static User DefaultUser = new User { Name = string.Empty };

        /// <summary>
        /// Gets the currently logged-in user.
        /// </summary>
        /// <returns>Authenticated user information.</returns>
        public User GetUser()
        {
            if (this.ServiceContext != null && (this.ServiceContext.User != null && this.ServiceContext.User.Identity.IsAuthenticated))
            {
                return this.GetUser(this.ServiceContext.User.Identity.Name);
            }
            return DefaultUser;
        }

        /// <summary>
        /// Performs a login using the specified user name and password.
        /// </summary>
        /// <param name="userName">User name portion of login credentials.</param>
        /// <param name="password">Password portion of login credentials.</param>
        /// <param name="isPersistent">Whether to remember the user's credentials.</param>
        /// <param name="customData">Custom string data is ignored for the SimpleAuthenticationService.</param>
        /// <returns>Authenticated user information if login succeeds; null if authentication fails.</returns>
        public User Login(string userName, string password, bool isPersistent, string customData)
        {
            if (ValidateUser(userName, password))
            {
                FormsAuthentication.SetAuthCookie(userName, isPersistent);
                return new User { Name = userName };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Ends the current session.
        /// </summary>
        /// <returns>Anonymous user.</returns>
        public User Logout()
        {
            FormsAuthentication.SignOut();
            return DefaultUser;
        }

        public void UpdateUser(User user)
        {
            throw new NotSupportedException();
        }

        private User GetUser(string userName)
        {
            return DefaultUser;
        }

        private bool ValidateUser(string pAdminUser, string pPassword)
        {
            AccessManagerCore.SysControlDAO lConfDAO = new AccessManagerCore.SysControlDAO();
            bool lRetVal = false;
            AccessManagerCore.AMS_Account loginIDStatus = lConfDAO.ValidateAccountLogin(pAdminUser, pPassword);

            switch (loginIDStatus.LoginStatus)
            {
                case AccessManagerCore.LOGIN_RESPONSE.SUCCESS:
                    lRetVal = true;
                    break;
                case AccessManagerCore.LOGIN_RESPONSE.INVALID_LOGINID:
                    lRetVal = false;
                    break;
                case AccessManagerCore.LOGIN_RESPONSE.LOGINID_NOTFOUND:
                    lRetVal = false;
                    break;
                default:
                    lRetVal = false;
                    break;
            }
            return lRetVal;
            
        }
    }
}
