// Stands in for RIA Services' application services (System.ServiceModel.DomainServices.Server
// .ApplicationServices), written from the web parts' User and AuthenticationService classes: the
// user entity base, the authentication operations and a base service that validates through the
// overridable ValidateUser (ASP.NET Membership by default), sets the forms-authentication cookie and
// builds the user through GetAuthenticatedUser: name, ASP.NET roles, and the properties the user class
// adds (e.g. FriendlyName) read from the ASP.NET profile when profiles are on; UpdateUser saves those.
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Security.Principal;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Profile;
using System.Web.Security;

namespace System.ServiceModel.DomainServices.Server.ApplicationServices
{
    public class UserBase
    {
        [Key]
        public string Name { get; set; }

        public IEnumerable<string> Roles { get; set; }

        public bool IsAuthenticated { get { return !string.IsNullOrEmpty(Name); } }
    }

    public interface IAuthentication<T> where T : UserBase
    {
        T GetUser();
        T Login(string userName, string password, bool isPersistent, string customData);
        T Logout();
        void UpdateUser(T user);
    }

    public abstract class AuthenticationBase<T> : DomainService, IAuthentication<T> where T : UserBase, new()
    {
        public T GetUser()
        {
            IPrincipal principal = ServiceContext == null ? null : ServiceContext.User;
            if (principal != null && principal.Identity != null && principal.Identity.IsAuthenticated)
                return GetAuthenticatedUser(principal);
            return GetAnonymousUser();
        }

        public T Login(string userName, string password, bool isPersistent, string customData)
        {
            if (!ValidateUser(userName, password)) return null;
            if (HttpContext.Current != null)
                FormsAuthentication.SetAuthCookie(userName, isPersistent);
            var principal = new GenericPrincipal(new GenericIdentity(userName, "Forms"), null);
            if (HttpContext.Current != null) HttpContext.Current.User = principal;
            return GetAuthenticatedUser(principal);
        }

        public T Logout()
        {
            if (HttpContext.Current != null)
            {
                FormsAuthentication.SignOut();
                HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(""), null);
            }
            return GetAnonymousUser();
        }

        public void UpdateUser(T user)
        {
            if (user == null) throw new ArgumentNullException("user");
            T current = GetUser();
            if (!current.IsAuthenticated || current.Name != user.Name)
                throw new UnauthorizedAccessException("Only the authenticated user can be updated.");
            UpdateUserCore(user);
        }

        protected virtual bool ValidateUser(string userName, string password)
        {
            return Membership.ValidateUser(userName, password);
        }

        protected virtual T GetAuthenticatedUser(IPrincipal principal)
        {
            string name = principal.Identity.Name;
            var user = new T { Name = name, Roles = System.Web.Security.Roles.Enabled ? System.Web.Security.Roles.GetRolesForUser(name) : new string[0] };
            if (ProfileManager.Enabled)
            {
                ProfileBase profile = ProfileBase.Create(name, true);
                foreach (PropertyInfo property in ProfileProperties())
                    property.SetValue(user, profile.GetPropertyValue(property.Name), null);
            }
            return user;
        }

        protected virtual T GetAnonymousUser()
        {
            return new T { Name = string.Empty, Roles = new string[0] };
        }

        protected virtual void UpdateUserCore(T user)
        {
            if (!ProfileManager.Enabled) return;
            ProfileBase profile = ProfileBase.Create(user.Name, true);
            foreach (PropertyInfo property in ProfileProperties())
                profile.SetPropertyValue(property.Name, property.GetValue(user, null));
            profile.Save();
        }

        // The writable properties the user class adds that the profile defines.
        private static IEnumerable<PropertyInfo> ProfileProperties()
        {
            // Profile values are matched to user properties by name only. RIA Services' own base
            // also honours ProfileUsageAttribute aliases and exclusions, which this stub does not
            // know.
            return typeof(T).GetProperties().Where(p => p.DeclaringType != typeof(UserBase) && p.CanWrite
                && ProfileBase.Properties[p.Name] != null);
        }
    }
}
