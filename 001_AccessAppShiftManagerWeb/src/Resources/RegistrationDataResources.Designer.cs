using System.Resources;

namespace AccessApp_ShiftManager.Web.Resources
{
    /// <summary>
    /// The English strings of RegistrationDataResources.resx, embedded as AccessApp_ShiftManager.Web.Resources.RegistrationDataResources.resources:
    /// one static property per key, as the DataAnnotations attributes of the registration classes read them.
    /// </summary>
    public class RegistrationDataResources
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("AccessApp_ShiftManager.Web.Resources.RegistrationDataResources", typeof(RegistrationDataResources).Assembly);
                return resourceMan;
            }
        }

        public static string UserNameLabel
        {
            get { return ResourceManager.GetString("UserNameLabel"); }
        }

        public static string FriendlyNameLabel
        {
            get { return ResourceManager.GetString("FriendlyNameLabel"); }
        }

        public static string FriendlyNameDescription
        {
            get { return ResourceManager.GetString("FriendlyNameDescription"); }
        }

        public static string EmailLabel
        {
            get { return ResourceManager.GetString("EmailLabel"); }
        }

        public static string SecurityQuestionLabel
        {
            get { return ResourceManager.GetString("SecurityQuestionLabel"); }
        }

        public static string SecurityAnswerLabel
        {
            get { return ResourceManager.GetString("SecurityAnswerLabel"); }
        }
    }
}
