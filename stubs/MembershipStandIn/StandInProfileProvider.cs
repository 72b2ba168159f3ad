// Stands in for ASP.NET's profile provider over the application-services database (SQL Server's
// aspnet_Profile table), which can't be had here. ProfileBase reads and saves a user's profile
// properties (e.g. FriendlyName) through it, as a SettingsProvider. A plain stand-in: it keeps each
// user's property values in the memory of the process; a property never saved has its default value.
// Only reading and saving values is written; the profile management members are not supported.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web.Profile;

namespace MembershipStandIn
{
    public class StandInProfileProvider : ProfileProvider
    {
        private readonly Dictionary<string, Dictionary<string, object>> profiles =
            new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            Dictionary<string, object> stored;
            lock (profiles)
            {
                profiles.TryGetValue((string)context["UserName"], out stored);
                foreach (SettingsProperty property in collection)
                {
                    SettingsPropertyValue value = new SettingsPropertyValue(property);
                    object saved;
                    if (stored != null && stored.TryGetValue(property.Name, out saved))
                    {
                        value.PropertyValue = saved;
                        value.IsDirty = false;
                    }
                    values.Add(value);
                }
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            string userName = (string)context["UserName"];
            lock (profiles)
            {
                Dictionary<string, object> stored;
                if (!profiles.TryGetValue(userName, out stored)) profiles.Add(userName, stored = new Dictionary<string, object>());
                // Every value in the collection is stored, whether it is dirty or not, and the
                // context's IsAuthenticated entry is never read. SqlProfileProvider does
                // otherwise: it skips the save when no value is dirty, and for an anonymous user
                // it saves only the properties marked allowAnonymous.
                foreach (SettingsPropertyValue value in collection)
                    stored[value.Name] = value.PropertyValue;
            }
        }

        /// <summary>
        /// ApplicationName throws here. SqlProfileProvider returns the configured applicationName
        /// and keeps profiles apart per application; this stub keeps one set of profiles for the
        /// whole process.
        /// </summary>
        public override string ApplicationName { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override int DeleteInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) => throw new NotSupportedException();
        public override int DeleteProfiles(ProfileInfoCollection profiles) => throw new NotSupportedException();
        public override int DeleteProfiles(string[] usernames) => throw new NotSupportedException();
        public override ProfileInfoCollection FindInactiveProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch,
            DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override ProfileInfoCollection FindProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch,
            int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override ProfileInfoCollection GetAllInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate,
            int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override ProfileInfoCollection GetAllProfiles(ProfileAuthenticationOption authenticationOption, int pageIndex, int pageSize,
            out int totalRecords) => throw new NotSupportedException();
        public override int GetNumberOfInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) => throw new NotSupportedException();
    }
}
