/*
 * Holds the fields a new registration submits. Each property carries validation rules and display
 * metadata, and the messages and labels are resolved from resource classes. Property rules are
 * checked together with the password rules declared on the registration service's CreateUser
 * parameter.
 */
using System.ComponentModel.DataAnnotations;
using AccessManager_SL_Apps.Web.Resources;
namespace AccessManager_SL_Apps.Web
{
    /// <summary>
    /// Data needed by the default registration flow.
    /// </summary>
    public sealed class RegistrationData
    {
        /// <summary>
        /// The user name must be 4 to 255 characters made only of letters, digits or underscores.
        /// The pattern by itself would accept an empty string, but Required and the minimum length
        /// reject it.
        /// </summary>
        [Display(ResourceType = typeof(RegistrationDataResources), Name = "UserNameLabel", Order = 0),
         StringLength(255, MinimumLength = 4, ErrorMessageResourceType = typeof(ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorBadUserNameLength"),
         Required(ErrorMessageResourceType = typeof(ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorRequiredField"),
         RegularExpression("^[a-zA-Z0-9_]*$", ErrorMessageResourceType = typeof(ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorInvalidUserName")]
        public string UserName { get; set; }

        /// <summary>
        /// The friendly name is optional: it has no Required rule and MinimumLength is 0, so an
        /// empty value passes and only names over 255 characters fail.
        /// </summary>
        [Display(ResourceType = typeof(RegistrationDataResources), Name = "FriendlyNameLabel", Description = "FriendlyNameDescription", Order = 1),
         StringLength(255, MinimumLength = 0, ErrorMessageResourceType = typeof(ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorBadFriendlyNameLength")]
        public string FriendlyName { get; set; }

        [Display(ResourceType = typeof(RegistrationDataResources), Name = "EmailLabel", Order = 2),
         Required(ErrorMessageResourceType = typeof(ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorRequiredField"),
         RegularExpression(@"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$", ErrorMessageResourceType = typeof(ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorInvalidEmail")]
        public string Email { get; set; }

        [Display(ResourceType = typeof(RegistrationDataResources), Name = "SecurityQuestionLabel", Order = 5),
         Required(ErrorMessageResourceType = typeof(ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorRequiredField")]
        public string Question { get; set; }

        /// <summary>
        /// The answer is required and capped at 128 characters with no minimum length.
        /// </summary>
        [Display(ResourceType = typeof(RegistrationDataResources), Name = "SecurityAnswerLabel", Order = 6),
         StringLength(128, ErrorMessageResourceType = typeof(ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorBadAnswerLength"),
         Required(ErrorMessageResourceType = typeof(ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorRequiredField")]
        public string Answer { get; set; }
    }
}
