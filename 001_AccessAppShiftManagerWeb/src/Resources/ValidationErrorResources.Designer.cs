using System.Resources;

namespace AccessApp_ShiftManager.Web.Resources
{
    /// <summary>
    /// The English strings of ValidationErrorResources.resx, embedded as AccessApp_ShiftManager.Web.Resources.ValidationErrorResources.resources:
    /// one static property per key, as the DataAnnotations attributes of the registration classes read them.
    /// </summary>
    public class ValidationErrorResources
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("AccessApp_ShiftManager.Web.Resources.ValidationErrorResources", typeof(ValidationErrorResources).Assembly);
                return resourceMan;
            }
        }

        public static string ValidationErrorRequiredField
        {
            get { return ResourceManager.GetString("ValidationErrorRequiredField"); }
        }

        public static string ValidationErrorBadUserNameLength
        {
            get { return ResourceManager.GetString("ValidationErrorBadUserNameLength"); }
        }

        public static string ValidationErrorInvalidUserName
        {
            get { return ResourceManager.GetString("ValidationErrorInvalidUserName"); }
        }

        public static string ValidationErrorInvalidEmail
        {
            get { return ResourceManager.GetString("ValidationErrorInvalidEmail"); }
        }

        public static string ValidationErrorBadFriendlyNameLength
        {
            get { return ResourceManager.GetString("ValidationErrorBadFriendlyNameLength"); }
        }

        public static string ValidationErrorBadAnswerLength
        {
            get { return ResourceManager.GetString("ValidationErrorBadAnswerLength"); }
        }

        public static string ValidationErrorBadPasswordLength
        {
            get { return ResourceManager.GetString("ValidationErrorBadPasswordLength"); }
        }

        public static string ValidationErrorBadPasswordStrength
        {
            get { return ResourceManager.GetString("ValidationErrorBadPasswordStrength"); }
        }
    }
}
