/*
 * Manages access-control users for a web API. It turns incoming User objects into stored UserMap
 * records through UserDAO and back, checks admin logins, and stores fingerprint templates.
 * AddUser, UpdateUser and UpdatePartialUser each build or load a UserMap, write fingerprint
 * records along the way, and then save the user with the AutoSync flag read from AppSettings.
 * Fingerprints come in two kinds: FAM images, stored as received, and up to three FLI images,
 * combined into one IDKit template. AssignUserMap and AssignUser convert between the two user
 * shapes, and the IsNotEqual overloads decide which fields a full update overwrites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Data;
using AccessManagerCore;
using System.Data.SqlServerCe;
using System.IO;
using System.Drawing;
using IDKitFP;


namespace AccessManagerWebAPI
{
    public class UserController
    {
        /// <summary>
        /// The constructor builds this DAO from the shared session's factory, and every lookup,
        /// save and delete in this class goes through it.
        /// </summary>
        private UserDAO m_usr;
        private nHibernateSession m_nSession;

        /// <summary>
        /// Static logger named after the declaring type and shared by all instances.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// Keeps the caller's session and builds the DAO from its SessionFactory, so the controller
        /// is usable as soon as it is constructed.
        /// </summary>
        public UserController(nHibernateSession nSession)
        {
            m_nSession = nSession;
            m_usr = new UserDAO(m_nSession.SessionFactory);
        }


        /// <summary>
        /// Checks admin credentials in one of two places. If userID names a stored user, success
        /// needs an exact password match and AdminLevel "SUPERADMIN", and AdminLevel then returns
        /// that string. Only when no such user exists does it fall back to the credentials row of a
        /// local SQL CE table, returning "Database" on a match. Every failing path returns false
        /// with AdminLevel set to "".
        /// </summary>
        public bool VerifyAdminUser(string userID, string password, out string AdminLevel)
        {
            bool ret = false;
            string sLevel = "";
            UserMap m = m_usr.getUser(userID);

            if (m != null)
            {
                // A stored user with the right password but level "USERADMIN" gets false here; the
                // SQL CE check is never tried, because the else branch runs only for unknown
                // users.
                if (password == m.Password && m.AdminLevel == "SUPERADMIN")
                {
                    sLevel = m.AdminLevel;
                    ret = true;
                }
            }
            else
            {
                DataTable dt;
                string sql;
                SqlCeConnection connection = new SqlCeConnection();
                connection.ConnectionString = Common.DBCEconnectionSTRING();

                try
                {
                    connection.Open();
                    // Selects the row whose app ID column equals '1'; only the first returned row
                    // is compared.
                    sql = "SELECT * FROM " + Common.access_database + " WHERE " + Common.accessdb_appID + " = '1'";

                    SqlCeDataAdapter dAdapter = new SqlCeDataAdapter(sql, connection);
                    dt = new DataTable();
                    dAdapter.Fill(dt);
                    // When no row comes back, Rows[0] throws IndexOutOfRangeException, and the
                    // catch below turns that into a false result.
                    if ((dt.Rows[0][Common.accessdb_dbuser].ToString() == userID) && (dt.Rows[0][Common.accessdb_dbpw].ToString() == password))
                    {
                        sLevel = "Database";
                        ret = true;
                    }
                }
                catch (Exception)
                {
                    // An out parameter must be assigned before returning, so the catch sets it to
                    // the still-empty level.
                    AdminLevel = sLevel;
                    return ret;
                }
                finally
                {
                    // Runs on success and on failure, including after the early return in the
                    // catch, so the connection is closed either way.
                    connection.Close();
                }
            }
            AdminLevel = sLevel;
            return ret;
        }

        /// <summary>
        /// Add User into data for access management.
        /// </summary>
        /// <param name="usr"></param>
        /// <returns></returns>
        public string AddUser(User usr)
        {
            // Builds the full UserMap, which already writes any fingerprints, and then saves the
            // user. The return value is the ID that AssignUserMap generated, as a string.
            Log.Info(String.Format("AddUser userid:{0} ", usr.userID));
            // A fresh session is used only to read AppSettings, whose IsAutoSync flag is passed to
            // Save.
            nHibernateSession nSession = nHibernateSession.newInstance;
            AppSettings appsetting = new AppSettings(nSession);

            UserMap umap = AssignUserMap(usr);

            try
            {
                m_usr.Save(umap, appsetting.IsAutoSync);
            }
            catch (Exception exp)
            {
                throw exp;
            }

            return umap.ID.ToString();

        }

        /// <summary>
        /// Update User in DB.
        /// Any change in attributes will be merged to data
        /// </summary>
        /// <param name="usr"></param>
        public void UpdateUser(User usr)
        {
            // Merges a full User into the stored record. Fields are overwritten only where the
            // IsNotEqual overload for that type reports a change. Fingerprints are rewritten,
            // department and group links are replaced, and the record is saved.
            Log.Info(String.Format("UpdateUser userid:{0} ", usr.userID));
            // AssignUserMap draws a fresh ID and writes usr's fingerprint records itself. Here
            // only its field values are used, compared one by one against the stored record.
            UserMap newUser = AssignUserMap(usr);

            // The stored record that receives the changes and is saved at the end.
            UserMap user = m_usr.getUser(usr.userID);

            // A string field changes only when the new value is non-empty and differs. A blank
            // firstName in the request keeps the stored name, while "Ann" over a stored "Anne"
            // replaces it.
            if (IsNotEqual(newUser.FirstName, user.FirstName))
                user.FirstName = newUser.FirstName;
            if (IsNotEqual(newUser.LastName, user.LastName))
                user.LastName = newUser.LastName;
            if (IsNotEqual(newUser.OtherName, user.OtherName))
                user.OtherName = newUser.OtherName;
            if (IsNotEqual(newUser.Password, user.Password))
                user.Password = newUser.Password;
            // Without this guard, a request with no cardsn would overwrite the stored card with
            // the placeholder ID that AssignUserMap puts in CardSN.
            if (!String.IsNullOrEmpty(usr.cardsn) && IsNotEqual(newUser.CardSN, user.CardSN))
            {
                user.CardSN = newUser.CardSN;
            }

            if (IsNotEqual(newUser.AdminLevel, user.AdminLevel))
                user.AdminLevel = newUser.AdminLevel;
            // When the int or bool overload is chosen, copying on difference leaves the field
            // equal to the request's value, so such fields are in effect always overwritten.
            // FPLevel is one of them, since AssignUserMap fills it from an int cast.
            if (IsNotEqual(newUser.FPLevel, user.FPLevel))
                user.FPLevel = newUser.FPLevel;
			if (IsNotEqual(newUser.FPGroupID, user.FPGroupID))
				user.FPGroupID = newUser.FPGroupID;
            // AssignUserMap sets Message to "", which the string overload treats as no change, so
            // the stored message is kept.
            if (IsNotEqual(newUser.Message, user.Message))
                user.Message = newUser.Message;
            // AssignUserMap sets ExpiryDate to null, and the DateTime overload returns false when
            // either side is null, so the stored expiry date is kept.
            if (IsNotEqual(newUser.ExpiryDate, user.ExpiryDate))
                user.ExpiryDate = newUser.ExpiryDate;
            if (IsNotEqual(newUser.Active, user.Active))
                user.Active = newUser.Active;
            if (IsNotEqual(newUser.UseFP, user.UseFP))
                user.UseFP = newUser.UseFP;
            if (IsNotEqual(newUser.AutoMatch, user.AutoMatch))
                user.AutoMatch = newUser.AutoMatch;
            if (IsNotEqual(newUser.UseCard, user.UseCard))
            {
                if ((newUser.CardSN != null) || (newUser.CardSN != ""))
                {
                    user.UseCard = newUser.UseCard;
                }
                else
                {
                    user.UseCard = false;
                }
            }
            if (IsNotEqual(newUser.UsePass, user.UsePass))
                user.UsePass = newUser.UsePass;

            //validate fingerprint
            if (usr.fingerprints != null)
            {
                UserFPMap fpmap = null;
                
                // Makes only the first FAM entry that saves successfully count; later FAM entries
                // are skipped by continue. If a save throws, the error is logged and the next FAM
                // entry gets its turn.
                bool isFAMUpdated = false;

                int intCount = usr.fingerprints.Count();
                int intIncr = 0;
                UserFPMap fliMap = null;
                // imgproData holds up to three decoded FLI bitmaps. intIncr counts the filled
                // slots, and img1 keeps the latest one for padding.
                Bitmap[] imgproData = new Bitmap[3];
                Bitmap img1 = null;

                for (int i = 0; i < intCount; i++)
                {
                    FPType fpType = usr.fingerprints[i].fpType;

                    switch (fpType)
                    {
                        case FPType.FAM:
                            if (isFAMUpdated) /*multiple FP image exists*/
                            {
                                continue;
                            }
                            IList<UserFPMap> oldU = null;
                            UserFPMap updatefpFAM = null;
                            
                            // The FAM record is looked up under TERMINAL_FPTYPE.SMALL_AM. When one
                            // exists, its ID is copied onto the new map, so the write carries the
                            // stored record's identity.
                            oldU = m_usr.getUserFP(usr.userID, TERMINAL_FPTYPE.SMALL_AM);

                            fpmap = new UserFPMap();
                            if (oldU != null)
                            {
                                if (oldU.Count >= 1)
                                {
                                    updatefpFAM = oldU[0];
                                    fpmap.ID = updatefpFAM.ID;
                                }
                            }
                            // FAM templates are stored as the raw bytes received, without
                            // decoding.
                            fpmap.FPTemplate = usr.fingerprints[i].image;
                            fpmap.FP_Type = FPType.FAM.ToString();
                            fpmap.UserID = usr.userID.ToUpper();
                            try
                            {
                                m_usr.SaveOrUpdateUserFP(fpmap);
                                isFAMUpdated = true;
                            }
                            catch (Exception exp)
                            {
                                Log.Error(exp.ToString());
                            }
                            break;

                        case FPType.FLI:
                            // This break leaves only the switch, so FLI entries beyond the third
                            // are ignored while the loop keeps scanning for FAM entries.
                            if (intIncr >= 3)
                            {
                                break;
                            }

                            IList<UserFPMap> olds = null;
                            UserFPMap updatefpFLI = null;

                            // FLI records are looked up under TERMINAL_FPTYPE.MORPHO. Each FLI
                            // entry repeats the lookup, and fliMap ends up as the map built for
                            // the last one.
                            olds = m_usr.getUserFP(usr.userID, TERMINAL_FPTYPE.MORPHO);

                            fpmap = new UserFPMap();
                            if (olds != null)
                            {
                                if (olds.Count >= 1)
                                {
                                    updatefpFLI = olds[0];
                                    fpmap.ID = updatefpFLI.ID;
                                }
                            }
                            MemoryStream ms = new MemoryStream(usr.fingerprints[i].image);
                            // The bytes must decode as a bitmap. Image.FromStream throws on
                            // unreadable data, and that exception is not caught in this method.
                            img1 = (Bitmap)Image.FromStream(ms);

                            imgproData[intIncr] = img1;
                            fliMap = fpmap;
                            intIncr++;
                            
                            break;

                        default:
                            continue;
                    }

                }
                // Nothing is written for FLI unless at least one image was decoded.
                if (intIncr > 0)
                {
                    //clone the other Bitmap object by using the same Bitmap object.
                    if (intIncr == 1)
                    {
                        // IDKitTemplate takes three images, so empty slots repeat the last decoded
                        // one. With one image A the array is A,A,A; with images A and B it is
                        // A,B,B.
                        imgproData[1] = img1;
                        imgproData[2] = img1;
                    }
                    else if (intIncr == 2)
                    {
                        imgproData[2] = img1;
                    }

                    // The three bitmaps are combined into one IDKit template, which becomes the
                    // stored FLI record's template in place of raw image bytes.
                    IDKitTemplate mt = new IDKitTemplate(imgproData);
                    fliMap.FPTemplate = mt.IDKitFPTemplate;
                    fliMap.FP_Type = FPType.FLI.ToString();
                    fliMap.UserID = usr.userID.ToUpper();
                    try
                    {
                        m_usr.SaveOrUpdateUserFP(fliMap);
                    }
                    catch (Exception exp)
                    {
                        Log.Error(exp.ToString());
                    }
                }
            }

            // Department and group links are replaced outright by what AssignUserMap built from
            // the request, unlike the field-by-field merge above.
            user.UserDeptMap = newUser.UserDeptMap;
            user.UserGroupMap = newUser.UserGroupMap;

            try
            {
                //update
                nHibernateSession nSession = nHibernateSession.Instance;
                AppSettings appsetting = new AppSettings(nSession);

                // Saves with the AutoSync flag, passing the empty string through to
                // UserDAO.Update. Exceptions from the save reach the caller.
                m_usr.Update(user, "", appsetting.IsAutoSync);
            }
            catch(Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Partial update User in DB.
        /// Any change in attributes will be merged to data
        /// </summary>
        /// <param name="usr"></param>
        public string UpdatePartialUser(User usr, PartialUsersCriteria usrcriteria)
        {
            // Changes only the fields whose flag is set in usrcriteria. A validation failure
            // returns a message before anything is written. Otherwise it writes fingerprints, then
            // department and group links, then the user, and returns "OK" or the exception text
            // instead of throwing.
            Log.Info(String.Format("UpdateUser userid:{0} ", usr.userID));

            UserMap user = m_usr.getUser(usr.userID);

            // This session feeds DepartmentDAO and GroupDAO below.
            nHibernateSession nSession = nHibernateSession.Instance;


            #region update the field inside user table
            if (usrcriteria.firstName)
            {
                // Names must be 3 to 15 characters long, inclusive. "Al" returns the shorter-than
                // message, and a 15-character name is stored. The same bounds apply to the last
                // and other names below.
                int userLen = usr.firstName.Length;
                if (userLen >= 3 && userLen <= 15)
                {
                    user.FirstName = usr.firstName;
                }
                else
                {
                    if (userLen < 3)
                    {
                        return "User first name cannot be shorter than 3 characters.";
                    }
                    else
                    {
                        return "User first name cannot be longer than 19 characters.";
                    }
                }
            }

            if (usrcriteria.lastName)
            {
                int userLen = usr.lastName.Length;
                if (userLen >= 3 && userLen <= 15)
                {
                    user.LastName = usr.lastName;
                }
                else
                {
                    if (userLen < 3)
                    {
                        return "User last name cannot be shorter than 3 characters.";
                    }
                    else
                    {
                        return "User last name cannot be longer than 19 characters.";
                    }
                }
            }

            if (usrcriteria.otherName)
            {
                int userLen = usr.otherName.Length;
                if (userLen >= 3 && userLen <= 15)
                {
                    user.OtherName = usr.otherName;
                }
                else
                {
                    if (userLen < 3)
                    {
                        return "User other name cannot be shorter than 3 characters.";
                    }
                    else
                    {
                        return "User other name cannot be longer than 19 characters.";
                    }
                }
            }

            if (usrcriteria.password)
            {
                int userLen = usr.password.Length;
                // Passwords of 1 to 9 characters are checked with validate. An empty password, or
                // one longer than 9 characters, is neither stored nor reported, and processing
                // continues. Example: "12AB" is stored, while "12ab" returns the message because
                // lowercase letters fail validate.
                if (userLen > 0 && userLen <= 9)
                {
                    if (validate(usr.password))
                    {
                        user.Password = usr.password;
                    }
                    else
                        return "Password only allow [0-9, A-C].";
                }
            }

            if (usrcriteria.cardsn)
            {
                if (usr.cardsn != null)
                {
                    user.CardSN = usr.cardsn;
                }
                else
                {
                    // A null cardsn stores the user's ID as text, the same placeholder
                    // AssignUserMap uses; the status block below reads it as "no card".
                    user.CardSN = user.ID.ToString();
                }
            }

            if (usrcriteria.adminLevel)
            {
                user.AdminLevel = usr.adminLevel.ToString();
            }
            if (usrcriteria.fingerprintSecurityLevel)
            {
                user.FPLevel = (int)usr.fingerprintSecurityLevel;
            }
            if (usrcriteria.fpgroupid)
            {
                user.FPGroupID = usr.fpgroupid;
            }
            // Each status flag is stored as requested only when the credential it needs is
            // present; otherwise it is forced to false.
            if (usrcriteria.status)
            {
                user.Active = usr.status.active;
                
                // UseFP depends on the fingerprints sent in this request, not on stored ones. With
                // no entries it is false whatever status.fingerprint says.
                if (usr.fingerprints == null)
                {
                    user.UseFP = false;
                }
                else
                {
                    if (usr.fingerprints.Count() > 0)
                    {
                        user.UseFP = usr.status.fingerprint;
                    }
                    else
                    {
                        user.UseFP = false;
                    }
                }

                // Example: with ID 42 and CardSN "42", UseCard becomes false even when smartCard
                // is requested.
                if (user.CardSN != user.ID.ToString() && user.CardSN != "")
                {
                    user.UseCard = usr.status.smartCard;
                }
                else
                {
                    user.UseCard = false;
                }

                 if (user.Password != "")
                {
                    user.UsePass = usr.status.password;
                }
                else
                {
                    user.UsePass = false;
                }

                // A requested autoMatch of true is kept only when UseFP ended up true; a requested
                // false is stored as given.
                if (usr.status.autoMatch)
                {
                    if (user.UseFP)
                    {
                        user.AutoMatch = usr.status.autoMatch;
                    }
                    else
                    {
                        user.AutoMatch = false;
                    }
                }
                else
                {
                    user.AutoMatch = usr.status.autoMatch;
                }
            }
            #endregion

            #region fingerprints
            //validate fingerprint
            if (usrcriteria.fingerprints)
            {
                // Same FAM and FLI handling as in UpdateUser: one FAM record saved as raw bytes,
                // and up to three FLI images merged into one IDKit template.
                UserFPMap fpmap = null;
                
                bool isFAMUpdated = false;

                if (usr.fingerprints != null)
                {
                    int intCount = usr.fingerprints.Count();
                    int intIncr = 0;
                    UserFPMap fliMap = null;
                    Bitmap[] imgproData = new Bitmap[3];
                    Bitmap img1 = null;
                    for (int i = 0; i < intCount; i++)
                    {
                        FPType fpType = usr.fingerprints[i].fpType;

                        switch (fpType)
                        {
                            case FPType.FAM:
                                if (isFAMUpdated) /*multiple FP image exists*/
                                {
                                    continue;
                                }
                                IList<UserFPMap> oldU = null;
                                UserFPMap updatefpFAM = null;

                                oldU = m_usr.getUserFP(usr.userID, TERMINAL_FPTYPE.SMALL_AM);

                                fpmap = new UserFPMap();
                                if (oldU != null)
                                {
                                    if (oldU.Count >= 1)
                                    {
                                        updatefpFAM = oldU[0];
                                        fpmap.ID = updatefpFAM.ID;
                                    }
                                }
                                fpmap.FPTemplate = usr.fingerprints[i].image;
                                fpmap.FP_Type = FPType.FAM.ToString();
                                fpmap.UserID = usr.userID.ToUpper();
                                try
                                {
                                    m_usr.SaveOrUpdateUserFP(fpmap);
                                    isFAMUpdated = true;
                                }
                                catch (Exception exp)
                                {
                                    Log.Error(exp.ToString());
                                }
                                break;

                            case FPType.FLI:
                                if (intIncr >= 3)
                                {
                                    break;
                                }

                                IList<UserFPMap> olds = null;
                                UserFPMap updatefpFLI = null;

                                olds = m_usr.getUserFP(usr.userID, TERMINAL_FPTYPE.MORPHO);

                                fpmap = new UserFPMap();
                                if (olds != null)
                                {
                                    if (olds.Count >= 1)
                                    {
                                        updatefpFLI = olds[0];
                                        fpmap.ID = updatefpFLI.ID;
                                    }
                                }
                                MemoryStream ms = new MemoryStream(usr.fingerprints[i].image);
                                img1 = (Bitmap)Image.FromStream(ms);

                                imgproData[intIncr] = img1;
                                fliMap = fpmap;
                                intIncr++;
                                break;

                            default:
                                continue;
                        }

                    }
                    if (intIncr > 0)
                    {
                        //clone the other Bitmap object by using the same Bitmap object.
                        if (intIncr == 1)
                        {
                            imgproData[1] = img1;
                            imgproData[2] = img1;
                        }
                        else if (intIncr == 2)
                        {
                            imgproData[2] = img1;
                        }

                        IDKitTemplate mt = new IDKitTemplate(imgproData);
                        fliMap.FPTemplate = mt.IDKitFPTemplate;
                        fliMap.FP_Type = FPType.FLI.ToString();
                        fliMap.UserID = usr.userID.ToUpper();
                        try
                        {
                            m_usr.SaveOrUpdateUserFP(fliMap);
                        }
                        catch (Exception exp)
                        {
                            Log.Error(exp.ToString());
                        }
                    }
                }
            }
            #endregion

            #region userDepartmentId
            if (usrcriteria.departmentID)
            {
                //update department map
                if (usr.departmentID != null)
                {
                    // Each requested department ID is kept only if getDepartment finds it; unknown
                    // IDs are skipped without a message. A null list adds a link with ID 0.
                    DepartmentDAO depDAO = new DepartmentDAO(nSession);
                    foreach (int ud in usr.departmentID)
                    {
                        DepartmentMap d = depDAO.getDepartment(ud);
                        if (d != null)
                        {
                            user.AddDept(new UserDeptMap(ud));
                        }
                    }
                }
                else
                {
                    user.AddDept(new UserDeptMap(0));
                }
            }
            #endregion

            #region userGroupId
            if (usrcriteria.groupID)
            {
                //update group map
                if (usr.groupID != null)
                {
                    // Groups follow the same rule: IDs without a matching group are skipped, and a
                    // null list adds a link with ID 0.
                    GroupDAO groupDAO = new GroupDAO(nSession);
                    foreach (int ug in usr.groupID)
                    {
                        GroupMap d = groupDAO.getGroups(ug);
                        if (d != null)
                        {
                            user.AddGroup(new UserGroupMap(ug));
                        }
                    }
                }
                else
                {
                    user.AddGroup(new UserGroupMap(0));
                }
            }
            #endregion

            string retVal;
            try
            {
                //update
                nSession = nHibernateSession.Instance;
                AppSettings appsetting = new AppSettings(nSession);

                // Save errors come back as the exception's ToString text rather than being thrown,
                // so callers must compare the result with "OK".
                m_usr.Update(user, "", appsetting.IsAutoSync);
                retVal = "OK";
            }
            catch (Exception exp)
            {
                retVal = exp.ToString();
            }
            return retVal;
        }

        /// <summary>
        /// Builds an FLI template from a single image by placing the same bitmap in all three slots
        /// that IDKitTemplate expects. The user ID is upper-cased for both the lookup and the
        /// stored record, and the ID of any stored MORPHO record is reused. Decoding and save
        /// errors reach the caller.
        /// </summary>
        public void UpdateFLIFP(string userid, byte[] image)
        {
            Log.Info(String.Format("UpdateFLIFP userid:{0} ", userid));
            Bitmap[] imgproData = new Bitmap[3];

            UserFPMap fpmap = new UserFPMap();

            IList<UserFPMap> olds = null;
            UserFPMap updatefpFLI = null;

            olds = m_usr.getUserFP(userid.ToUpper(), TERMINAL_FPTYPE.MORPHO);

            if (olds != null)
            {
                if (olds.Count >= 1)
                {
                    updatefpFLI = olds[0];
                    fpmap.ID = updatefpFLI.ID;
                }
            }
            fpmap.FP_Type = FPType.FLI.ToString();
            fpmap.UserID = userid.ToUpper();
            MemoryStream ms = new MemoryStream(image);
            Bitmap img1 = (Bitmap)Image.FromStream(ms);

            imgproData[0] = img1;
            for (int i = 1; i < 3; i++)
            {
                imgproData[i] = img1;
            }

            IDKitTemplate mt = new IDKitTemplate(imgproData);
            fpmap.FPTemplate = mt.IDKitFPTemplate;

            m_usr.SaveOrUpdateUserFP(fpmap);
        }

        /// <summary>
        /// Copies the optional filter fields into UsersCriteria; a null argument searches with the
        /// default criteria. Returns null, not an empty array, when nothing matches.
        /// </summary>
        public User[]getUsers(getUsersCriteria getUsersCriteria)
        {
            UsersCriteria criteria = new UsersCriteria();

            if (getUsersCriteria != null)
            {
                criteria.userIDField = getUsersCriteria.userID;
                criteria.partialUserIDField = getUsersCriteria.partialUserID;
                criteria.lastNameField = getUsersCriteria.lastName;
                criteria.firstNameField = getUsersCriteria.firstName;
                criteria.otherNameField = getUsersCriteria.otherName;
                criteria.departmentIDField = getUsersCriteria.departmentID;
            }

            IList<UserMap> uList = m_usr.getUsersWithCriteria(criteria);            

            User[] userList=null;
            if (uList.Count > 0 )
            {
                userList = new User[uList.Count];

                int ii = 0;
                foreach(var u in uList)
                {
                    // Each match is reloaded by UserID through getUser before conversion.
                    // AssignUser therefore works on the full stored record and runs its
                    // fingerprint lookups once per user.
                    userList[ii] = AssignUser(m_usr.getUser(u.UserID));
                    ii++;
                }
            }

            return userList;
        }

        public bool IsUserExists(string userID)
        {
            Log.Info(String.Format("IsUserExists uid: {0}", userID));
            UserMap user;
            user = m_usr.getUser(userID);

            // True exactly when getUser returns a non-null record.
            return user == null ? false : true;
        }

        /// <summary>
        /// Returns getUser's result unchanged, null when the user is unknown. The UserMap created
        /// first is discarded by the assignment.
        /// </summary>
        public UserMap IsUserMapExist(string userID)
        {
            Log.Info(String.Format("IsUserExists uid: {0}", userID));
            UserMap user = new UserMap();
            
            user = m_usr.getUser(userID);
            
            return user;
        }

        /// <summary>
        /// Deletes by user ID; exceptions are rethrown to the caller.
        /// </summary>
        public void DeleteUser(string userID)
        {
            try
            {
                m_usr.DeleteByUserID(userID);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }


        /// <summary>
        /// Assign values from User object to UserMap object
        /// </summary>
        /// <param name="usr"></param>
        /// <returns></returns>
        private UserMap AssignUserMap(User usr)
        {
            // Builds a new UserMap from request data. Each call draws a new ID from GenerateID.
            // Fingerprint entries are written to the store here through SaveOrUpdateUserFP, before
            // the caller saves the user itself.
            Log.Info("AssignUserMap");
            UserMap umap = new UserMap();

            umap.ID = m_usr.GenerateID();
            umap.UserID = usr.userID;
            
            //Check if user info is null, then nothing
            if (!String.IsNullOrEmpty(usr.firstName))
            {
                // A null or empty string in the request leaves the UserMap's default value for
                // that field.
                umap.FirstName = usr.firstName;
            }
            if (!String.IsNullOrEmpty(usr.lastName))
            {
                umap.LastName = usr.lastName;
            }
            if (!String.IsNullOrEmpty(usr.otherName))
            {
                umap.OtherName = usr.otherName;
            }

            //Check for password
            if (!String.IsNullOrEmpty(usr.password))
            {
                umap.Password = usr.password;
            }

            //Check for cardSN
            if (!String.IsNullOrEmpty(usr.cardsn))
            {
                umap.CardSN = usr.cardsn;
            }
            else
            {
                // Without a card serial, the generated ID as text stands in for CardSN;
                // UpdatePartialUser recognises this placeholder as "no card".
                umap.CardSN = umap.ID.ToString();
            }

            // Stores the enum as its matching name. A value outside these five cases leaves
            // AdminLevel unset.
            switch (usr.adminLevel)
            {
                case AdminLevel.PERSONALUSER:
                    umap.AdminLevel = "PERSONALUSER";
                    break;
                case AdminLevel.NETWORKADMIN:
                    umap.AdminLevel = "NETWORKADMIN";
                    break;
                case AdminLevel.USERADMIN:
                    umap.AdminLevel = "USERADMIN";
                    break;
                case AdminLevel.SUPERADMIN:
                    umap.AdminLevel = "SUPERADMIN";
                    break;
                case AdminLevel.DEPTADMIN:
                    umap.AdminLevel = "DEPTADMIN";
                    break;
            }
            umap.FPLevel = (int)usr.fingerprintSecurityLevel;


            // Message is reset to "" and ExpiryDate to null; UpdateUser's comparisons treat both
            // as no change.
            umap.Message = "";
            umap.ExpiryDate = null;
			umap.FPGroupID = usr.fpgroupid;

            Log.Info("user status");
            umap.Active = usr.status.active;
            umap.AutoMatch = usr.status.autoMatch;
            umap.UseFP = usr.status.fingerprint;
            umap.UsePass = usr.status.password;
            // UseCard follows status.smartCard whenever cardsn is non-null; a null cardsn makes it
            // false.
            if (usr.cardsn != null)
            {
                umap.UseCard = usr.status.smartCard;
            }
            else
            {
                umap.UseCard = false;
            }

            Log.Info("template");
             if (usr.fingerprints != null)
             {
                 UserFPMap fpmap = null;
                
                 bool isFAMUpdated = false;

                 int intCount = usr.fingerprints.Count();
                 int intIncr = 0;
                 UserFPMap fliMap = null;
                 Bitmap[] imgproData = new Bitmap[3];
                 Bitmap img1 = null;
                 // Same FAM and FLI loop as in UpdateUser. Records are stored under usr.userID
                 // upper-cased, while lookups use it as given.
                 for (int i = 0; i < intCount; i++)
                 {
                     FPType fpType = usr.fingerprints[i].fpType;

                     switch (fpType)
                     {
                         case FPType.FAM:
                             if (isFAMUpdated) /*multiple FP image exists*/
                             {
                                 continue;
                             }
                             IList<UserFPMap> oldU = null;
                             UserFPMap updatefpFAM = null;
                                    
                             oldU = m_usr.getUserFP(usr.userID, TERMINAL_FPTYPE.SMALL_AM);

                             fpmap = new UserFPMap();
                             if (oldU != null)
                             {
                                 if (oldU.Count >= 1)
                                 {
                                     updatefpFAM = oldU[0];
                                     fpmap.ID = updatefpFAM.ID;
                                 }
                             }
                             fpmap.FPTemplate = usr.fingerprints[i].image;
                             fpmap.FP_Type = FPType.FAM.ToString();
                             fpmap.UserID = usr.userID.ToUpper();
                             try
                             {
                                 m_usr.SaveOrUpdateUserFP(fpmap);
                                 isFAMUpdated = true;
                             }
                             catch (Exception exp)
                             {
                                 Log.Error(exp.ToString());
                             }
                             break;

                         case FPType.FLI:
                             if (intIncr >= 3)
                             {
                                 break;
                             }

                             IList<UserFPMap> olds = null;
                             UserFPMap updatefpFLI = null;

                             olds = m_usr.getUserFP(usr.userID, TERMINAL_FPTYPE.MORPHO);

                             fpmap = new UserFPMap();
                             if (olds != null)
                             {
                                 if (olds.Count >= 1)
                                 {
                                     updatefpFLI = olds[0];
                                     fpmap.ID = updatefpFLI.ID;
                                 }
                             }
                             MemoryStream ms = new MemoryStream(usr.fingerprints[i].image);
                             img1 = (Bitmap)Image.FromStream(ms);

                             imgproData[intIncr] = img1;
                             fliMap = fpmap;
                             intIncr++;
                            
                             break;

                         default:
                             continue;
                     }

                 }
                 if (intIncr > 0)
                 {
                     //clone the other Bitmap object by using the same Bitmap object.
                     if (intIncr == 1)
                     {
                         imgproData[1] = img1;
                         imgproData[2] = img1;
                     }
                     else if (intIncr == 2)
                     {
                         imgproData[2] = img1;
                     }

                     IDKitTemplate mt = new IDKitTemplate(imgproData);
                     fliMap.FPTemplate = mt.IDKitFPTemplate;
                     fliMap.FP_Type = FPType.FLI.ToString();
                     fliMap.UserID = usr.userID.ToUpper();
                     try
                     {
                         m_usr.SaveOrUpdateUserFP(fliMap);
                     }
                     catch (Exception exp)
                     {
                         Log.Error(exp.ToString());
                     }
                 }
             }

            Log.Info("user group");
            // Groups are added only when the list is non-null and non-empty, and departments only
            // when their list is non-null. Each ID goes in as given, without checking that the
            // group or department exists.
            if (usr.groupID != null && usr.groupID.Length>0)
            {
                foreach (int gd in usr.groupID)
                {
                    umap.AddGroup(new UserGroupMap(gd));
                }
            }

            Log.Info("user department");
            if (usr.departmentID != null)
            {
                foreach (int ud in usr.departmentID)
                {
                    umap.AddDept(new UserDeptMap(ud));
                }
            }

            return umap;
        }


        /// <summary>
        /// Assign values to User object from UserMap object
        /// </summary>
        /// <param name="umap"></param>
        /// <returns></returns>
        private User AssignUser(UserMap umap)
        {
            // Converts a stored UserMap into the API User and loads both fingerprint kinds from
            // the store along the way.
            Log.Info("AssignUser");
            User usr = new User();

            usr.userID = umap.UserID;
            usr.firstName = umap.FirstName;
            usr.lastName = umap.LastName;
            usr.otherName = umap.OtherName;
            // An empty stored password or card serial comes back as null.
            if (!String.IsNullOrEmpty(umap.Password))
            {
                usr.password = umap.Password;
            }
            else
            {
                usr.password = null;
            }

            //Check for cardSN
            if (!String.IsNullOrEmpty(umap.CardSN))
            {
                usr.cardsn = umap.CardSN;
            }
            else
            {
                usr.cardsn = null;
            }

            // Maps the admin level string back to the enum; an unrecognised string leaves the enum
            // at its default.
            if (umap.AdminLevel == "PERSONALUSER")
            {
                usr.adminLevel = AdminLevel.PERSONALUSER;
            }
            else if (umap.AdminLevel == "NETWORKADMIN")
            {
                usr.adminLevel = AdminLevel.NETWORKADMIN;
            }
            else if (umap.AdminLevel == "USERADMIN")
            {
                usr.adminLevel = AdminLevel.USERADMIN;
            }
            else if (umap.AdminLevel == "SUPERADMIN")
            {
                usr.adminLevel = AdminLevel.SUPERADMIN;
            }
            else if (umap.AdminLevel == "DEPTADMIN")
            {
                usr.adminLevel = AdminLevel.DEPTADMIN;
            }
            // FPLevel is cast straight to the enum, with no range check.
            usr.fingerprintSecurityLevel = (FingerprintSecurityLevel)umap.FPLevel;
			usr.fpgroupid = umap.FPGroupID;

            Log.Info("user status");
            usr.status = new Status();
            usr.status.active = umap.Active;
            usr.status.autoMatch = umap.AutoMatch;
            usr.status.fingerprint = umap.UseFP;
            usr.status.password = umap.UsePass;
            usr.status.smartCard = umap.UseCard;

            Log.Info("template ");

            #region FPs
            /*
             * based on FP type only, get the Fingerprint from the DB individually
             */
            TERMINAL_FPTYPE intFPType = TERMINAL_FPTYPE.NONE;
            try
            {
                // Slot 0 holds the SMALL_AM (FAM) template and slot 1 the MORPHO (FLI) template;
                // the loop runs once per slot.
                usr.fingerprints = new Fingerprint[2];
                for (int intIncr = 0; intIncr < 2; intIncr++)
                {                       
                    #region fpType
                    if (intIncr == 0)
                    {
                        intFPType = TERMINAL_FPTYPE.SMALL_AM;
                    }
                    else if (intIncr == 1)
                    {
                        intFPType = TERMINAL_FPTYPE.MORPHO;
                    }
                    #endregion

                    #region select SQL
                    IList<UserFPMap> olds = null;
                    UserFPMap updatefp = null;

                    // Only the first stored record of each type is used.
                    olds = m_usr.getUserFP(umap.UserID, intFPType);

                    if (olds != null)
                    {
                        if (olds.Count >= 1)
                        {
                            updatefp = olds[0];
                        }
                        else
                        {
                            updatefp = null;
                        }
                    }
                    #endregion

                    #region FAM
                    if (intFPType == TERMINAL_FPTYPE.SMALL_AM)
                    {
                        Fingerprint fngs = new Fingerprint();
                        // With no stored record the slot gets an empty Fingerprint, but with a
                        // record whose template has zero length the slot stays null. Returned
                        // Fingerprints carry only image bytes; fpType is not set.
                        if (updatefp != null && updatefp.FPTemplate != null)
                        {
                            if (updatefp.FPTemplate.Length > 0)
                            {
                                fngs.image = updatefp.FPTemplate;
                                usr.fingerprints[0] = new Fingerprint();
                                usr.fingerprints[0] = fngs;
                            }
                        }
                        else
                        {
                            usr.fingerprints[0] = fngs;
                        }
                       
                    }
                    #endregion

                    #region FLI
                    else if (intFPType == TERMINAL_FPTYPE.MORPHO)
                    {
                        Fingerprint fngs = new Fingerprint();
                        if (updatefp != null && updatefp.FPTemplate != null)
                        {
                            if (updatefp.FPTemplate.Length > 0)
                            {
                                fngs.image = updatefp.FPTemplate;
                                usr.fingerprints[1] = new Fingerprint();
                                usr.fingerprints[1] = fngs;
                            }
                        }
                        else
                        {
                            usr.fingerprints[1] = fngs;
                        }
                    }
                    #endregion
                }
            }
            catch (Exception exp)
            {
                // A lookup failure is logged and the rest of the conversion continues, leaving any
                // later fingerprint slot unfilled.
                Log.Error(exp.ToString());
            }
            #endregion

            Log.Info("user group");
            if (umap.UserGroupMap != null)
            {
                // Group and department IDs are copied, in collection order, into arrays sized to
                // the collections; a null collection leaves the field unset.
                usr.groupID = new int[umap.UserGroupMap.Count];
                int ii = 0;
                foreach (UserGroupMap ud in umap.UserGroupMap)
                {
                   usr.groupID[ii] = ud.GroupID;
                   ii++;
                }
            }

            Log.Info("user department");
            if (umap.UserDeptMap != null)
            {
                usr.departmentID = new int[umap.UserDeptMap.Count];
                int ii = 0;
                foreach (UserDeptMap ud in umap.UserDeptMap)
                {
                    usr.departmentID[ii] = ud.DeptID;
                    ii++;
                }
            }

            return usr;
        }

        /// <summary>
        /// Returns true when every character is a digit or an uppercase A, B or C. For example
        /// "9C0" passes, while "9c0" and "9D" fail. An empty string returns true.
        /// </summary>
        private bool validate(string data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                switch (data[i].ToString())
                {
                    case "0":
                    case "1":
                    case "2":
                    case "3":
                    case "4":
                    case "5":
                    case "6":
                    case "7":
                    case "8":
                    case "9":
                    case "A":
                    case "B":
                    case "C":
                        break;

                    default:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True only when param1 is non-empty and String.CompareTo, which follows current-culture
        /// rules, finds it different from param2. A non-empty value against a null param2 counts as
        /// different, and a null or empty param1 always means no change.
        /// </summary>
        private bool IsNotEqual(string param1, string param2)
        {
            if (!String.IsNullOrEmpty(param1))
                if (param1.CompareTo(param2)!=0)
                    return true;
            return false;
        }

        /// <summary>
        /// Plain inequality; the bool overload below works the same way.
        /// </summary>
        private bool IsNotEqual(int param1, int param2)
        {
            if (param1 != param2)
                return true;
            return false;
        }

        private bool IsNotEqual(bool param1, bool param2)
        {
            if (param1 != param2)
                    return true;
            return false;
        }

        /// <summary>
        /// True only when both sides have values and they differ. If either side is null the result
        /// is false, so a change to or from null is never reported.
        /// </summary>
        private bool IsNotEqual(DateTime? param1, DateTime? param2)
        {
            if (param1.HasValue || param1.HasValue)
                if (param2.HasValue || param2.HasValue)
                    if (param1 != param2)
                        return true;
            return false;
        }
    }
}
