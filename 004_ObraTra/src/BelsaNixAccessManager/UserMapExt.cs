/*
 * Wraps a UserMap so that changes can be staged and later applied to a stored user. The
 * constructor copies the user's fields and records whether fingerprints and a card exist. The
 * Update methods then change status flags, the FP level and the pending department or group lists,
 * and mark the object as changed. UpdateUserMapProperties must come last: it copies the staged
 * values onto a target UserMap and does nothing unless a change was made. Staged departments and
 * groups replace the user's lists if any earlier call passed pReplace as true; otherwise they are
 * appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using AccessManagerCore;

namespace ObraTra.BelsaNixAccessManager
{
    public class UserMapExt : UserMap
    {
        private Boolean _replaceDepts = false;
        private Boolean _replaceGroups = false;
        /// <summary>
        /// Set by every Update call that actually changes something; while it is false,
        /// UpdateUserMapProperties returns without touching the target.
        /// </summary>
        private Boolean _hasChanges;

        /// <summary>
        /// Set only in the constructor; these decide which status flags UpdateUserStatus may
        /// change.
        /// </summary>
        private Boolean _HasFP;
        private Boolean _HasCard;

        /// <summary>
        /// List of UserDeptMap (Departments) to be added to the User
        /// </summary>
        private List<UserDeptMap> UserDeptsAddList = new List<UserDeptMap>();


        /// <summary>
        /// List of UserGroupMap (Access Group) to be added to the User
        /// </summary>
        private List<UserGroupMap> UserGroupsAddList = new List<UserGroupMap>();



        #region Constructors
        /// <summary>
        /// Creates an extended user from an existing UserMap
        /// </summary>
        /// <param name="pUser">UserMap</param>
        public UserMapExt(UserMap pUser)
        {
            this.ID = pUser.ID;
            this.LastName = pUser.LastName;
            this.FirstName = pUser.FirstName;
            this.OtherName = pUser.OtherName;
            this.UserID = pUser.UserID;
            this.Active = pUser.Active;
            this.AutoMatch = pUser.AutoMatch;
            this.UseCard = pUser.UseCard;
            this.UseFP = pUser.UseFP;
            this.UsePass = pUser.UsePass;
            this.CardSN = pUser.CardSN;
            this.ExpiryDate = pUser.ExpiryDate;
            this.Password = pUser.Password;
            this.AdminLevel = pUser.AdminLevel;
            this.FPGroupID = pUser.FPGroupID;
            this.FPLevel = pUser.FPLevel;

            // Check if user has fingerprints
            if (pUser.UserFPs.Count >= 1)
            {
                this._HasFP = true;
            }
            else
            {
                this.AutoMatch = false;
                this.UseFP = false;
            }

            // Check if user has card
            if (this.CardSN.Trim() != this.ID.ToString().Trim() && this.CardSN.Length >= 4)
            {
                this._HasCard = true;
            }

            this.Message = pUser.Message;

        }
        #endregion 

        #region Object Properties
        public Boolean replaceDepts
        {
            get { return _replaceDepts; }
            set { _replaceDepts = value; }
        }

        public Boolean replaceGroups
        {
            get { return _replaceGroups; }
            set { _replaceGroups = value; }
        }

        public Boolean hasChanges
        {
            get { return _hasChanges; }
            set { _hasChanges = value; }
        }
        #endregion

        #region Update User Methods
        /// <summary>
        /// Add department to be added to user
        /// </summary>
        public void UpdateUserDept(int pDeptID, Boolean pReplace)
        {
            // A replace call clears earlier pending departments and sets the replace flag, and
            // later calls never reset that flag. For example, UpdateUserDept(3, true) followed by
            // UpdateUserDept(5, false) leaves [3, 5] to replace the user's departments.
            if (pReplace)
            {
                UserDeptsAddList.Clear();
                this._replaceDepts = true;
            }

            UserDeptMap deptMap = new UserDeptMap(pDeptID);
            UserDeptsAddList.Add(deptMap);

            this._hasChanges = true;
        }

        /// <summary>
        /// Add Access group to be added to user
        /// </summary>
        public void UpdateUserGroup(int pGroupID, Boolean pReplace)
        {
            // Same replace rule as UpdateUserDept, applied to access groups.
            if (pReplace)
            {
                UserGroupsAddList.Clear();
                this._replaceGroups = true;
            }

            UserGroupMap map = new UserGroupMap(pGroupID);
            UserGroupsAddList.Add(map);
            this._hasChanges = true;
        }

        /// <summary>
        /// Update individual Row Status properties  
        /// </summary>
        /// <param name="pEnable">True  / False</param>
        /// <param name="pType">Status Type to be updated</param>
        public void UpdateUserStatus(Boolean pEnable, STATUS_TYPE pType)
        {
            // Status types not handled below leave both the object and hasChanges untouched.
            switch (pType)
            {
                case STATUS_TYPE.ACTIVE:
                    Active = pEnable;
                    this._hasChanges = true;
                    break;
                // Password use can be toggled only when a password is stored; Password must be
                // non-null for this check.
                case STATUS_TYPE.PASSWORD:
                    if (this.Password.Length >= 1)
                    {
                        this.UsePass = pEnable;
                        this._hasChanges = true;
                    }
                    break;
                // Requires fingerprints on record. Turning fingerprints off also turns AutoMatch
                // off.
                case STATUS_TYPE.FINGERPRINT:
                    if (_HasFP)
                    {
                        this.UseFP = pEnable;
                        this._hasChanges = true;
                        if (!pEnable) { this.AutoMatch = pEnable; }
                    }
                    break;

                // AutoMatch can be switched on only while UseFP is already true, so FINGERPRINT
                // must be enabled before AUTOMATCH. An enable request with UseFP off forces
                // AutoMatch to false but still marks a change.
                case STATUS_TYPE.AUTOMATCH:
                    if (_HasFP)
                    {
                        this._hasChanges = true;
                        if (pEnable)
                        {
                            if (this.UseFP) { this.AutoMatch = true; }
                            else { this.AutoMatch = false; }
                        }
                        else
                        {
                            this.AutoMatch = pEnable;
                        }
                    }
                    break;

                case STATUS_TYPE.SMARTCARD:
                    // Requires the card detected in the constructor; otherwise the request is
                    // ignored.
                    if (_HasCard)
                    {
                        this.UseCard = pEnable;
                        this._hasChanges = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Update user FP Level. Uses DEFAULT FPGroupID.
        /// </summary>
        public void UpdateFPSecurityLevel(int pFPLevel)
        {
            // pFPLevel is copied as given, with no range check.
            this._hasChanges = true;
            this.FPLevel = pFPLevel;
        }

        /// <summary>
        /// Update the passed UserMap object
        /// </summary>
        /// <param name="pUser">UserMap object</param>
        public void UpdateUserMapProperties(ref UserMap pUser)
        {
            // Only the status flags, FPLevel and the pending lists are copied. The target's names,
            // card number, password and expiry date stay as they are.
            if (!_hasChanges)
            { return; }
            else
            {
                pUser.Active = this.Active;
                pUser.UseCard = this.UseCard;
                pUser.UseFP = this.UseFP;
                pUser.AutoMatch = this.AutoMatch;
                pUser.UsePass = this.UsePass;
                pUser.FPLevel = this.FPLevel;

                // An empty pending list leaves the user's departments untouched, even when the
                // replace flag is set.
                if (UserDeptsAddList.Count >= 1)
                {
                    if (_replaceDepts)
                    {
                        pUser.UpdateUserDepartments(UserDeptsAddList);
                    }
                    else
                    {
                        foreach (UserDeptMap map in UserDeptsAddList)
                        { pUser.AddDept(map); }
                    }
                }

                // Groups follow the same rule as departments: nothing happens when the list is
                // empty, they replace the user's groups when the replace flag is set, and they are
                // appended one by one otherwise.
                if (UserGroupsAddList.Count >= 1)
                {
                    if (_replaceGroups)
                    {
                        pUser.UpdateUserGroups(UserGroupsAddList);
                    }
                    else
                    {
                        foreach (UserGroupMap map in UserGroupsAddList)
                        { pUser.AddGroup(map); }
                    }
                }
            }
        }

        #endregion
    }
}
