using System;
using System.Collections.Generic;
using System.Linq;

namespace AccessManagerCore
{
    /// <summary>
    /// A user (table access_user). ID is the numeric user ID the terminals know, assigned by the
    /// program (UserDAO.GenerateID); UserID is the user's own ID string.
    /// </summary>
    public class UserMap
    {
        private string _userID;
        private UserSMS_EmailMap _userSMS_Email;
        private UserEmpMap _userEmp;
        private EventAPBLogMap _user_APB_Status;
        private ISet<UserDeptMap> _userDeptMap = new HashSet<UserDeptMap>();
        private ISet<UserGroupMap> _userGroupMap = new HashSet<UserGroupMap>();

        public virtual int ID { get; set; }

        /// <summary>The user's ID string; the SMS and e-mail settings follow it.</summary>
        public virtual string UserID
        {
            get { return _userID; }
            set
            {
                _userID = value;
                if (_userSMS_Email != null) _userSMS_Email.UserID = value;
            }
        }

        public virtual string FirstName { get; set; }
        public virtual string LastName { get; set; }
        public virtual string OtherName { get; set; }
        public virtual string Password { get; set; }
        public virtual string CardSN { get; set; }
        public virtual string AdminLevel { get; set; }
        public virtual int FPLevel { get; set; }
        public virtual int FPGroupID { get; set; }
        public virtual string Message { get; set; }
        public virtual DateTime? ExpiryDate { get; set; }
        public virtual bool Active { get; set; }
        public virtual bool AutoMatch { get; set; }
        public virtual bool UseFP { get; set; }
        public virtual bool UsePass { get; set; }
        public virtual bool UseCard { get; set; }
        public virtual byte[] UserPhoto { get; set; }

        /// <summary>The first stored fingerprint template of the user, or null when there is none.</summary>
        public virtual byte[] FPTemplate
        {
            get { return UserFPs.Select(f => f.FPTemplate).FirstOrDefault(t => t != null && t.Length > 0); }
        }

        /// <summary>
        /// The departments of the user (access_user_dept rows). Setting it replaces the user's
        /// departments with those of the given set; the stored set stays the same object.
        /// </summary>
        public virtual ISet<UserDeptMap> UserDeptMap
        {
            get { return _userDeptMap; }
            set { ReplaceAll(_userDeptMap, value, d => d.UserMap = this); }
        }

        /// <summary>The access groups of the user (access_user_group rows); setting it works as for UserDeptMap.</summary>
        public virtual ISet<UserGroupMap> UserGroupMap
        {
            get { return _userGroupMap; }
            set { ReplaceAll(_userGroupMap, value, g => g.UserMap = this); }
        }

        /// <summary>The stored fingerprint templates of the user, read only.</summary>
        public virtual ISet<UserFPMap> UserFPs { get; set; } = new HashSet<UserFPMap>();
        /// <summary>The shifts the user is on, read only.</summary>
        public virtual ISet<EmployeeShiftUsersMap> UserShiftMap { get; set; } = new HashSet<EmployeeShiftUsersMap>();

        /// <summary>The user's SMS and e-mail settings (the row with the user's UserID); saved with the user.</summary>
        public virtual UserSMS_EmailMap UserSMS_Email
        {
            get { return _userSMS_Email; }
            set
            {
                _userSMS_Email = value;
                if (value != null && _userID != null) value.UserID = _userID;
            }
        }

        /// <summary>The employee details, one row per user with the user's ID; saved with the user.</summary>
        public virtual UserEmpMap UserEmp
        {
            get { return _userEmp; }
            set
            {
                _userEmp = value;
                if (value != null) value.Owner = this;
            }
        }

        /// <summary>The user's anti-passback status, one row per user with the user's ID; saved with the user.</summary>
        public virtual EventAPBLogMap User_APB_Status
        {
            get { return _user_APB_Status; }
            set
            {
                _user_APB_Status = value;
                if (value != null) value.Owner = this;
            }
        }

        public virtual void AddDept(UserDeptMap pDept)
        {
            pDept.UserMap = this;
            UserDeptMap.Add(pDept);
        }

        public virtual void AddGroup(UserGroupMap pGroup)
        {
            pGroup.UserMap = this;
            UserGroupMap.Add(pGroup);
        }

        public virtual void RemoveAllDept()
        {
            UserDeptMap.Clear();
        }

        public virtual void RemoveAllGroup()
        {
            UserGroupMap.Clear();
        }

        private static void ReplaceAll<T>(ISet<T> pTarget, ISet<T> pSource, Action<T> pAdopt)
        {
            if (ReferenceEquals(pTarget, pSource)) return;
            List<T> items = pSource == null ? new List<T>() : pSource.ToList();
            pTarget.Clear();
            foreach (T item in items)
            {
                pAdopt(item);
                pTarget.Add(item);
            }
        }

        /// <summary>Replaces the departments with the given department IDs.</summary>
        public virtual void UpdateUserDepartments(List<int> pDeptIDs)
        {
            UpdateUserDepartments(pDeptIDs.Select(id => new UserDeptMap(id)).ToList());
        }

        /// <summary>Replaces the departments with the given ones.</summary>
        public virtual void UpdateUserDepartments(List<UserDeptMap> pDepts)
        {
            RemoveAllDept();
            foreach (UserDeptMap d in pDepts) AddDept(d);
        }

        /// <summary>Replaces the access groups with the given group IDs.</summary>
        public virtual void UpdateUserGroups(List<int> pGroupIDs)
        {
            UpdateUserGroups(pGroupIDs.Select(id => new UserGroupMap(id)).ToList());
        }

        /// <summary>Replaces the access groups with the given ones.</summary>
        public virtual void UpdateUserGroups(List<UserGroupMap> pGroups)
        {
            RemoveAllGroup();
            foreach (UserGroupMap g in pGroups) AddGroup(g);
        }
    }

    /// <summary>One department of a user (table access_user_dept: User_ID, Dept_ID).</summary>
    public class UserDeptMap
    {
        public UserDeptMap() { }
        public UserDeptMap(int pDeptID) { DeptID = pDeptID; }

        public virtual int ID { get; set; }
        public virtual int DeptID { get; set; }
        public virtual UserMap UserMap { get; set; }
    }

    /// <summary>One access group of a user (table access_user_group: User_ID, Group_ID).</summary>
    public class UserGroupMap
    {
        public UserGroupMap() { }
        public UserGroupMap(int pGroupID) { GroupID = pGroupID; }

        public virtual int ID { get; set; }
        public virtual int GroupID { get; set; }
        public virtual UserMap UserMap { get; set; }
    }

    /// <summary>A fingerprint template of a user; FP_Type is the reader family ("FAM" or "FLI").</summary>
    public class UserFPMap
    {
        public virtual int ID { get; set; }
        public virtual string UserID { get; set; }
        public virtual string FP_Type { get; set; }
        public virtual byte[] FPTemplate { get; set; }
    }

    /// <summary>The SMS and e-mail notification settings of a user.</summary>
    public class UserSMS_EmailMap
    {
        public virtual int ID { get; set; }
        public virtual string UserID { get; set; }
        public virtual string UserHp { get; set; }
        public virtual string UserEmail { get; set; }
        public virtual string UserMessage { get; set; }
        public virtual bool useSMS { get; set; }
        public virtual bool useEmail { get; set; }
        public virtual bool useLCD { get; set; }
    }

    /// <summary>The employee details of a user; ID is the user's ID.</summary>
    public class UserEmpMap
    {
        public virtual int ID { get; set; }
        public virtual string EmpNo { get; set; }
        public virtual string EmpAddr1 { get; set; }
        public virtual string EmpAddr2 { get; set; }
        public virtual string EmpCity { get; set; }
        public virtual string EmpPostcode { get; set; }
        public virtual string EmpCountry { get; set; }
        public virtual string Contact1 { get; set; }
        public virtual string Contact2 { get; set; }
        public virtual string Email { get; set; }
        public virtual DateTime? Emp_DOB { get; set; }
        public virtual string VisaNo { get; set; }
        public virtual DateTime? VisaExpire { get; set; }
        public virtual string Remarks { get; set; }
        /// <summary>The user the row belongs to; its ID becomes this row's ID when the row is first saved.</summary>
        protected internal virtual UserMap Owner { get; set; }
    }
}
