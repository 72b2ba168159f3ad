/*
 * Holds the fields a new account is registered with, as taken by
 * UserRegistrationService.CreateUser. DataAnnotations attributes validate, label and order these
 * fields, and their messages and labels come from resource classes.
 */
using System.ComponentModel.DataAnnotations;

namespace AccessApp_ShiftManager.Web {
	public sealed class RegistrationData {
		/// <summary>
		/// Required rejects empty values, so the * in the pattern never admits an empty name.
		/// Length must be 4 to 255, and only ASCII letters, digits and underscores pass: "ab_1"
		/// passes, "ab-1" fails.
		/// </summary>
		[Required(ErrorMessageResourceType = typeof(Resources.ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorRequiredField")]
        [Display(Name = "UserNameLabel", Order = 0, ResourceType = typeof(Resources.RegistrationDataResources))]
        [StringLength(255, MinimumLength = 4, ErrorMessageResourceType = typeof(Resources.ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorBadUserNameLength")]
        [RegularExpression("^[a-zA-Z0-9_]*$", ErrorMessageResourceType = typeof(Resources.ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorInvalidUserName")]
		public string UserName { get; set; }

        /// <summary>
        /// Email has no length attribute, only Required and the pattern.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resources.ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorRequiredField")]
        [Display(Name = "EmailLabel", Order = 2, ResourceType = typeof(Resources.RegistrationDataResources))]
        [RegularExpression(@"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$", ErrorMessageResourceType = typeof(Resources.ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorInvalidEmail")]
        public string Email { get; set; }

		/// <summary>
		/// Optional: there is no Required, and a MinimumLength of 0 allows empty. Order 1 places it
		/// between user name (0) and email (2).
		/// </summary>
		[StringLength(255, MinimumLength = 0, ErrorMessageResourceType = typeof(Resources.ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorBadFriendlyNameLength")]
		[Display(Name = "FriendlyNameLabel", Description = "FriendlyNameDescription", Order = 1, ResourceType = typeof(Resources.RegistrationDataResources))]
		public string FriendlyName { get; set; }

        [Required(ErrorMessageResourceType = typeof(Resources.ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorRequiredField")]
        [Display(Name = "SecurityQuestionLabel", Order = 5, ResourceType = typeof(Resources.RegistrationDataResources))]
        public string Question { get; set; }

        /// <summary>
        /// Required and capped at 128 characters with no minimum, while Question has no length
        /// limit.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resources.ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorRequiredField")]
        [Display(Name = "SecurityAnswerLabel", Order = 6, ResourceType = typeof(Resources.RegistrationDataResources))]
        [StringLength(128, ErrorMessageResourceType = typeof(Resources.ValidationErrorResources), ErrorMessageResourceName = "ValidationErrorBadAnswerLength")]
        public string Answer { get; set; }
	}
}
