/*
 * Registers a new membership user for the client. CreateUser checks the password rules and makes
 * sure the default role exists. It then creates an approved account through ASP.NET Membership,
 * adds the user to that role and saves the friendly name to the user's profile. A failed create
 * stops before the role and profile steps, and ConvertStatus reports the failure.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ServiceModel.DomainServices.Hosting;
using System.ServiceModel.DomainServices.Server;
using System.Web.Profile;
using System.Web.Security;
using AccessManager_SL_Apps.Web.Resources;
namespace AccessManager_SL_Apps.Web
{
    // Domain service class for working with user registrations
    // See http://go.microsoft.com/fwlink/?LinkId=153907.
    [EnableClientAccess]

    public class UserRegistrationService : DomainService
    {
        public const string DefaultRole = "Registered Users";

        /// <summary>
        /// HasSideEffects marks this invoke as one that changes state. The password must be 7 to 50
        /// characters and contain at least one character outside a-z, A-Z and 0-9. For example,
        /// "abc1234" fails and "abc123!" passes.
        /// </summary>
        [Invoke(HasSideEffects = true)]
        public CreateUserStatus CreateUser(
            RegistrationData user,
            [Required(ErrorMessageResourceType = typeof(ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorRequiredField"),
             StringLength(50, MinimumLength = 7, ErrorMessageResourceType = typeof(ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorBadPasswordLength"),
             RegularExpression("^.*[^a-zA-Z0-9].*$", ErrorMessageResourceType = typeof(ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorBadPasswordStrength")] string password)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            // Ensure the default role exists
            if (!Roles.RoleExists(DefaultRole))
            {
                Roles.CreateRole(DefaultRole);
            }
            MembershipCreateStatus createStatus;
            // Passing true creates the account already approved.
            Membership.CreateUser(user.UserName, password, user.Email, user.Question, user.Answer, true, null, out createStatus);
            // On any status other than Success, the user is neither added to the role nor given a
            // profile.
            if (createStatus != MembershipCreateStatus.Success)
            {
                return ConvertStatus(createStatus);
            }

            Roles.AddUserToRole(user.UserName, DefaultRole);

            ProfileBase profile = ProfileBase.Create(user.UserName, true);
            profile.SetPropertyValue("FriendlyName", user.FriendlyName);
            profile.Save();

            return CreateUserStatus.Success;
        }

        /// <summary>
        /// Statuses without a matching case, such as ProviderError, DuplicateProviderUserKey or
        /// UserRejected, fall through to Failure.
        /// </summary>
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
}
