using System;
using System.ComponentModel.DataAnnotations;
using System.ServiceModel.DomainServices.Hosting;
using System.ServiceModel.DomainServices.Server;
using System.ServiceModel.DomainServices.Server.ApplicationServices;
using System.Web.Security;

namespace AccessApp_ShiftManager.Web
{
    public class User : UserBase
    {
        public string DisplayName {
            get {
                if (string.IsNullOrEmpty(this.FriendlyName))
                {
                    return base.Name;
                }
                
                return FriendlyName;
            }
        }

        public string FriendlyName { get; set; }
    }

#if (!(SILVERLIGHT || WINDOWS_PHONE))

    [EnableClientAccess]
    public class UserRegistrationService : DomainService
    {
        public const string DefaultRole = "Registered Users";

        [Invoke(HasSideEffects = true)]
        public CreateUserStatus CreateUser(
            RegistrationData user,
            [Required(ErrorMessageResourceType = typeof(Resources.ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorRequiredField")]
            [StringLength(50, MinimumLength = 7, ErrorMessageResourceType = typeof(Resources.ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorBadPasswordLength")]
            [RegularExpression("^.*[^a-zA-Z0-9].*$", ErrorMessageResourceType = typeof(Resources.ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorBadPasswordStrength")]
            string password)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }
            
            // Add role if it does not exist
            if (!Roles.RoleExists(DefaultRole))
            {
                Roles.CreateRole(DefaultRole);
            }

            // Create user account
            MembershipCreateStatus status;
            Membership.CreateUser(user.UserName, password, user.Email, user.Question, user.Answer, true, null, out status);

            // Don't continue with profile creation if user account creation failed
            if (status != MembershipCreateStatus.Success)
            {
                return ConvertStatus(status);
            }            

            // Add user to default role
            Roles.AddUserToRole(user.UserName, DefaultRole);

            // Create user profile
            System.Web.Profile.ProfileBase profile = System.Web.Profile.ProfileBase.Create(user.UserName, true);
            profile.SetPropertyValue("FriendlyName", user.FriendlyName);
            profile.Save();

            return CreateUserStatus.Success;
        }

        private static CreateUserStatus ConvertStatus(MembershipCreateStatus createStatus)
        {
            switch (createStatus)
            {
                case MembershipCreateStatus.Success:
                    return CreateUserStatus.Success;
                case MembershipCreateStatus.InvalidUserName:
                    return CreateUserStatus.InvalidUserName;
                case MembershipCreateStatus.InvalidPassword:
                    return CreateUserStatus.InvalidPassword;
                case MembershipCreateStatus.InvalidQuestion:
                    return CreateUserStatus.InvalidQuestion;
                case MembershipCreateStatus.InvalidAnswer:
                    return CreateUserStatus.InvalidAnswer;
                case MembershipCreateStatus.InvalidEmail:
                    return CreateUserStatus.InvalidEmail;
                case MembershipCreateStatus.DuplicateUserName:
                    return CreateUserStatus.DuplicateUserName;
                case MembershipCreateStatus.DuplicateEmail:
                    return CreateUserStatus.DuplicateEmail;
                default:
                    return CreateUserStatus.Failure;
            }
        }
    }

    [EnableClientAccess]
    public class AuthenticationService : AuthenticationBase<User>
    {
    }
#endif
}
