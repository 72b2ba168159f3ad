// Stands in for ASP.NET's role provider over the application-services database (SQL Server's
// aspnet_Roles and aspnet_UsersInRoles tables), which can't be had here. A plain stand-in: it keeps
// the roles it creates and their users in the memory of the process. Role and user names are compared
// without regard to case. Only the members that registration and login reach are written.
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Linq;
using System.Web.Security;

namespace MembershipStandIn
{
    public class StandInRoleProvider : RoleProvider
    {
        private readonly Dictionary<string, HashSet<string>> roles = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);

        public override bool RoleExists(string roleName)
        {
            lock (roles) return roles.ContainsKey(roleName);
        }

        public override void CreateRole(string roleName)
        {
            lock (roles) roles.Add(roleName, new HashSet<string>(StringComparer.OrdinalIgnoreCase));
        }

        public override void AddUsersToRoles(string[] usernames, string[] roleNames)
        {
            lock (roles)
                foreach (string roleName in roleNames)
                {
                    HashSet<string> members;
                    if (!roles.TryGetValue(roleName, out members)) throw new ProviderException("The role '" + roleName + "' was not found.");
                    members.UnionWith(usernames);
                }
        }

        public override string[] GetRolesForUser(string username)
        {
            lock (roles) return roles.Where(r => r.Value.Contains(username)).Select(r => r.Key).ToArray();
        }

        public override string ApplicationName { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole) => throw new NotSupportedException();
        public override string[] FindUsersInRole(string roleName, string usernameToMatch) => throw new NotSupportedException();
        public override string[] GetAllRoles() => throw new NotSupportedException();
        public override string[] GetUsersInRole(string roleName) => throw new NotSupportedException();
        public override bool IsUserInRole(string username, string roleName) => throw new NotSupportedException();
        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames) => throw new NotSupportedException();
    }
}
