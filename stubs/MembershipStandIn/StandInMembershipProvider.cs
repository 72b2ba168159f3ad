// Stands in for ASP.NET's membership provider over the application-services database (SQL Server's
// aspnet_Membership tables), which can't be had here. A plain stand-in: it keeps the users it creates
// (name, password, approval) in the memory of the process, so they last as long as it does. User
// names are compared without regard to case; a second user of a name is refused with DuplicateUserName.
// Only creating and validating users is written; the other members are not supported.
using System;
using System.Collections.Generic;
using System.Web.Security;

namespace MembershipStandIn
{
    /// <summary>
    /// Keeps users in one dictionary per provider instance, locked on every read and write. Unlike
    /// SqlMembershipProvider, CreateUser applies no password or e-mail rules, so a taken name is
    /// its only refusal. ValidateUser neither counts failed attempts nor locks anyone out.
    /// </summary>
    public class StandInMembershipProvider : MembershipProvider
    {
        private class StoredUser
        {
            public string Password;
            public bool Approved;
            public DateTime Created;
        }

        private readonly Dictionary<string, StoredUser> users = new Dictionary<string, StoredUser>(StringComparer.OrdinalIgnoreCase);

        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion,
            string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            lock (users)
            {
                // A null name makes ContainsKey throw ArgumentNullException here, where
                // SqlMembershipProvider returns the InvalidUserName status instead.
                if (users.ContainsKey(username))
                {
                    status = MembershipCreateStatus.DuplicateUserName;
                    return null;
                }
                StoredUser user = new StoredUser { Password = password, Approved = isApproved, Created = DateTime.Now };
                users.Add(username, user);
                status = MembershipCreateStatus.Success;
                return new MembershipUser(Name, username, username, email, passwordQuestion, null, isApproved, false,
                    user.Created, DateTime.MinValue, DateTime.MinValue, user.Created, DateTime.MinValue);
            }
        }

        public override bool ValidateUser(string username, string password)
        {
            StoredUser user;
            lock (users)
                return username != null && users.TryGetValue(username, out user) && user.Approved && user.Password == password;
        }

        public override string ApplicationName { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override bool EnablePasswordReset => throw new NotSupportedException();
        public override bool EnablePasswordRetrieval => throw new NotSupportedException();
        public override int MaxInvalidPasswordAttempts => throw new NotSupportedException();
        public override int MinRequiredNonAlphanumericCharacters => throw new NotSupportedException();
        public override int MinRequiredPasswordLength => throw new NotSupportedException();
        public override int PasswordAttemptWindow => throw new NotSupportedException();
        public override MembershipPasswordFormat PasswordFormat => throw new NotSupportedException();
        public override string PasswordStrengthRegularExpression => throw new NotSupportedException();
        public override bool RequiresQuestionAndAnswer => throw new NotSupportedException();
        public override bool RequiresUniqueEmail => throw new NotSupportedException();
        public override bool ChangePassword(string username, string oldPassword, string newPassword) => throw new NotSupportedException();
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) => throw new NotSupportedException();
        public override bool DeleteUser(string username, bool deleteAllRelatedData) => throw new NotSupportedException();
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override int GetNumberOfUsersOnline() => throw new NotSupportedException();
        public override string GetPassword(string username, string answer) => throw new NotSupportedException();
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) => throw new NotSupportedException();
        public override MembershipUser GetUser(string username, bool userIsOnline) => throw new NotSupportedException();
        public override string GetUserNameByEmail(string email) => throw new NotSupportedException();
        public override string ResetPassword(string username, string answer) => throw new NotSupportedException();
        public override bool UnlockUser(string userName) => throw new NotSupportedException();
        public override void UpdateUser(MembershipUser user) => throw new NotSupportedException();
    }
}
