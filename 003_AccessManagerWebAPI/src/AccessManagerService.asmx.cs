/*
 * Exposes an ASMX SOAP service for an access-control back end: login and logout open and close
 * numeric sessions, and the data methods for users, departments, groups, holidays, triggers, bell
 * and door schedules, auto-sync and terminal user lists first check that session against the
 * caller's host address. After the session check, each method runs one of the private validators,
 * which return "OK" or the first rule broken, and then builds a controller or DAO on an
 * AccessManagerCore nHibernateSession to do the work. Results come back in one of three styles: a
 * string that is "OK" or an error text, a status object whose StatusMSG and StatusType are filled
 * in step by step (partly by the controller through a ref parameter), or an array or object that
 * is null on failure. The two checksessionID overloads match these styles, one returning a message
 * and one returning a flag plus a ref message. The terminal user-list methods also require the
 * user auto-sync config value to read 0.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Collections;
using log4net;
using AccessManagerWebAPI;
using AccessManagerWebAPI.controller;
using AccessManagerCore;
using System.Web.Services;

namespace AccessManagerWebAPI
{
    /// <summary>
    /// Web service class; apart from the static logger it holds no fields, so every web method
    /// builds its own session controller, nHibernateSession reference and domain controller on each
    /// call and keeps nothing between requests.
    /// </summary>
    [WebService(Namespace = "http://BelsaNix.com/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class AccessManagerService : System.Web.Services.WebService
    {
        /// <summary>
        /// Logger named after this class through reflection on the declaring type; being static, it
        /// is shared by all requests and all instances of the service.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #region credential
        /// <summary>
        /// Returns whatever ValidateLogin produces for the credentials plus the caller's host
        /// address; clients pass that long back as sessionID to the other methods, whose session
        /// checks send the same host address again along with it.
        /// </summary>
        [WebMethod]
        public long login(string username, string password)
        {
            Log.Info("Login");
            SessionController sc = new SessionController();
            return sc.ValidateLogin(username, password, HttpContext.Current.Request.UserHostAddress.ToString());
        }

        /// <summary>
        /// Returns "OK" once ValidateLogout returns; nothing here catches an exception from it, so
        /// a failure reaches the client as a SOAP fault instead of a status string.
        /// </summary>
        [WebMethod]
        public string logout(long sessionID)
        {
            Log.Info("Logout");
            SessionController sc = new SessionController();
            sc.ValidateLogout(sessionID, HttpContext.Current.Request.UserHostAddress.ToString());
            return "OK";
        }
        #endregion

        #region version
        /// <summary>
        /// Fixed version text, answered without any session check so clients can query it before
        /// logging in.
        /// </summary>
        [WebMethod]
        public string Version()
        {
            return "Access Manager API v1.0.4 (2012.02.24 1201)";
        }

        /// <summary>
        /// Asks AccessManagerCore for its version; a failure is turned into the exception's full
        /// text and returned as the answer instead of being raised, so callers must tell a version
        /// string from an error string by content.
        /// </summary>
        [WebMethod]
        public string VersionAccessCore()
        {
            try
            {
                return AccessManagerCore.Common.getCoreVersion();
            }
            catch (Exception e)
            {
                return e.ToString();
            }
        }
        #endregion

        #region create, update, delete users
        /// <summary>
        /// Runs in a fixed order: session check, uppercase the ID, field validation through
        /// checkuser, duplicate check, then insert; each failed stage returns its own message, and
        /// only the last stage can yield "OK".
        /// </summary>
        [WebMethod]
        public string addUser(long sessionID, User user)
        {
            Log.Info("addUser");
            Log.Info(String.Format("sessionid:{0} userid: {1}", sessionID, user.userID));
            string errorMsg = checksessionID(sessionID);
            if (errorMsg == "OK")
            {
                // Uppercasing happens before both checkuser and IsUserExists, so "ab1" and "AB1"
                // are treated as the same user and the stored ID is always upper case.
                user.userID = user.userID.ToUpper();
                string errorMsg1 = checkuser(user);
                if (errorMsg1 == "OK")
                {
                    try
                    {
                        // Takes nHibernateSession.newInstance, while most other methods in this
                        // class take nHibernateSession.Instance.
                        AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.newInstance;
                        UserController userController = new UserController(npSession);

                        if (userController.IsUserExists(user.userID) == false)
                        {
                            string result = userController.AddUser(user);
                            // AddUser hands back its result as text: "0" or any higher number maps
                            // to "OK", "-1" maps to "Error adding user", and text that is not a
                            // number makes Convert.ToInt32 throw, which lands in the catch below.
                            if (Convert.ToInt32(result) > -1)
                                return "OK";
                            else
                                return "Error adding user";
                        }
                        else
                        {
                            return "User exists.";
                        }
                    }
                    catch (Exception ex)
                    {
                        // The whole exception, stack trace included, is both logged and returned
                        // to the client as the response string.
                        Log.Error(ex.ToString());
                        return ex.ToString();
                    }
                }
                else
                {
                    return errorMsg1;
                }
            }
            else
            {
                return errorMsg;
            }
        }

        /// <summary>
        /// Deletes a user by ID after a session check; user A999 is refused, and any controller
        /// failure is reduced to the fixed text "error_config" after being logged.
        /// </summary>
        [WebMethod]
        public string deleteUser(long sessionID, string userID)
        {
            Log.Info("deleteUser");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = checksessionID(sessionID);
            if (errorMsg == "OK")
            {
                try
                {
                    AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                    UserController userController = new UserController(npSession);

                    if (userController.IsUserExists(userID) == true)
                    {
                        // A999 is guarded only after the existence check succeeds, so a request
                        // for an A999 that is not stored answers "User does not exist" rather than
                        // the protection message.
                        if (userID != "A999")
                        {
                            userController.DeleteUser(userID);
                            return "OK";
                        }
                        else
                        {
                            return "A999 cannot be deleted.";
                        }
                    }
                    else
                    {
                        return "User does not exist";
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                    return "error_config";
                }
            }
            else
            {
                return errorMsg;
            }
        }

        /// <summary>
        /// Replaces a stored user with the supplied object. Existence is checked with the separate
        /// userID argument, while UpdateUser receives only the user object; unlike addUser, the
        /// object's own userID is not uppercased before use.
        /// </summary>
        [WebMethod]
        public string updateUser(long sessionID, string userID, User user)
        {
            Log.Info("updateUser");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = checksessionID(sessionID);
            if (errorMsg == "OK")
            {
                // checkuser refuses a user whose ID uppercases to A999, so the default user cannot
                // be changed through this method.
                string errorMsg1 = checkuser(user);
                if (errorMsg1 == "OK")
                {
                    try
                    {
                        AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                        UserController userController = new UserController(npSession);

                        if (userController.IsUserExists(userID) == true)
                        {
                            userController.UpdateUser(user);
                            return "OK";
                        }
                        else
                        {
                            return "User does not exists";
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.ToString());
                        return "error_config";
                    }
                }
                else
                {
                    return errorMsg1;
                }
            }
            else
            {
                return errorMsg;
            }
        }

        /// <summary>
        /// Updates only the fields chosen by the criteria object; no checkuser validation runs on
        /// this path, and a non-"OK" message from UpdatePartialUser is passed back to the caller
        /// word for word.
        /// </summary>
        [WebMethod]
        public string updatePartialUser(long sessionID, string userID, User user, PartialUsersCriteria userscriteria)
        {
            Log.Info("updateUser");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = checksessionID(sessionID);
            if (errorMsg == "OK")
            {
                try
                {
                    AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                    UserController userController = new UserController(npSession);

                    if (userController.IsUserExists(userID) == true)
                    {
                        string errMsg = userController.UpdatePartialUser(user, userscriteria);
                        if (errMsg == "OK")
                        {
                            return "OK";
                        }
                        else
                        {
                            return errMsg;
                        }
                    }
                    else
                    {
                        return "User does not exists";
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                    return "error_config";
                }
            }
            else
            {
                return errorMsg;
            }
        }
        
        /// <summary>
        /// Stores the supplied image bytes for an existing user; the byte array goes to UpdateFLIFP
        /// as received, with no size or content check here, and failures return the full exception
        /// text.
        /// </summary>
        [WebMethod]
        public string updateFLIFP(long sessionID, string userid, byte[] image)
        {
            Log.Info("updateFLIFP");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = checksessionID(sessionID);
            if (errorMsg == "OK")
            {
                try
                {
                    AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                    UserController userController = new UserController(npSession);

                    if (userController.IsUserExists(userid))
                    {
                        userController.UpdateFLIFP(userid, image);
                        return "OK";
                    }
                    else
                    {
                        return "User does not exists";
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                    return ex.ToString();
                }
            }
            else
            {
                return errorMsg;
            }
        }

        /// <summary>
        /// Returns users matching the criteria. An invalid session is thrown because the return
        /// type is an array; a controller failure is logged and answered with null, so callers must
        /// handle both a fault and a null.
        /// </summary>
        [WebMethod]
        public User[] getUsers(long sessionID, getUsersCriteria getUsersCriteria)
        {
            Log.Info("getUsers");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = checksessionID(sessionID);
            User[] users;
            if (errorMsg == "OK")
            {
                try
                {
                    AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                    UserController userController = new UserController(npSession);

                    users = userController.getUsers(getUsersCriteria);

                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                    users = null;
                }

            }
            else
            {
                // ASMX turns this unhandled exception into a SOAP fault carrying the session
                // message.
                throw new Exception(errorMsg);
            }
            return users;
        }
        #endregion

        #region create, update, delete depts
        /// <summary>
        /// Status-object variant: StatusMSG starts as the session message, which is empty when the
        /// session is valid, and StatusType starts as INFO; each later stage or the controller may
        /// overwrite both fields.
        /// </summary>
        [WebMethod]
        public DeptUpdateStatus addDepartment(long sessionID, Department department)
        {
            Log.Info("addDepartment");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = "";
            bool checkOP = checksessionID(sessionID, ref errorMsg);
            DeptUpdateStatus status = new DeptUpdateStatus();
            status.StatusMSG = errorMsg;
            status.StatusType = InfoType.INFO;
            if (checkOP)
            {
                // Name and description lengths are checked before any database work, so a rejected
                // department never reaches the controller.
                string result = ValidateDeptData(department);

                if (result == "OK")
                {
                    try
                    {

                        AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                        DepartmentController Dept_Control = new DepartmentController(npSession);
                        // The controller reports success or failure by filling the same status
                        // object passed by ref; when it returns normally, whatever it wrote is
                        // what the client receives.
                        Dept_Control.AddDepartment(department, ref status);
                    }
                    catch (Exception ex)
                    {
                        status.StatusMSG = ex.ToString();
                        status.StatusType = InfoType.ERROR;
                    }
                }
                else
                {
                    status.StatusMSG = result;
                    status.StatusType = InfoType.ERROR;
                }
            }
            else
            {
                // Overwrites the session message with one fixed text, so an expired session and a
                // missing ID look the same to the caller here.
                status.StatusMSG = "No session ID. Please log in.";
                status.StatusType = InfoType.ERROR;
            }
            return status;
        }

        /// <summary>
        /// Deletes a department by ID; ID 0 is treated as the default department and refused with a
        /// WARNING rather than an ERROR, without touching the database.
        /// </summary>
        [WebMethod]
        public DeptUpdateStatus deleteDepartment(long sessionID, int departmentID)
        {
            Log.Info("deleteDepartment");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = "";
            bool checkOP = checksessionID(sessionID, ref errorMsg);

            DeptUpdateStatus status = new DeptUpdateStatus();
            status.StatusMSG = errorMsg;
            status.StatusType = InfoType.INFO;
            if (checkOP)
            {
                if (departmentID != 0)
                {
                    try
                    {

                        AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance; ;
                        DepartmentController Dept_Control = new DepartmentController(npSession);
                        // On return, the status holds whatever the controller wrote; exceptions
                        // are logged and their full text replaces StatusMSG.
                        Dept_Control.DeleteDepartment(departmentID, ref status);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.ToString());
                        status.StatusMSG = ex.ToString();
                        status.StatusType = InfoType.ERROR;
                    }
                }
                else
                {
                    status.StatusMSG = "Default department cannot be deleted";
                    status.StatusType = InfoType.WARNING;
                }
            }
            else
            {
                status.StatusMSG = "No session ID. Please log in.";
                status.StatusType = InfoType.ERROR;
            }
            return status;
        }

        /// <summary>
        /// Same flow as addDepartment but targets an existing department ID; the department object
        /// is validated first and then passed with the ID to UpdateDepartment, which fills the
        /// status by ref.
        /// </summary>
        [WebMethod]
        public DeptUpdateStatus updateDepartment(long sessionID, int departmentID, Department department)
        {
            Log.Info("updateDepartment");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = "";
            bool checkOP = checksessionID(sessionID, ref errorMsg);

            DeptUpdateStatus status = new DeptUpdateStatus();
            status.StatusMSG = errorMsg;
            status.StatusType = InfoType.INFO;
            if (checkOP)
            {
                string result = ValidateDeptData(department);

                if (result == "OK")
                {
                    try
                    {
                        AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance; ;
                        DepartmentController Dept_Control = new DepartmentController(npSession);
                        Dept_Control.UpdateDepartment(departmentID, department, ref status);

                    }
                    catch (Exception ex)
                    {
                        status.StatusMSG = ex.ToString();
                        status.StatusType = InfoType.ERROR;
                    }
                }
                else
                {
                    status.StatusMSG = result;
                    status.StatusType = InfoType.ERROR;
                }
            }
            else
            {
                status.StatusMSG = "No session ID. Please log in.";
                status.StatusType = InfoType.ERROR;
            }
            return status;
        }

        /// <summary>
        /// Returns departments matching the criteria; unlike getUsers and getGroups, an invalid
        /// session here is logged and answered with null instead of being thrown, so null means
        /// either a session or a controller failure.
        /// </summary>
        [WebMethod]
        public Department[] getDepartments(long sessionID, getDepartmentCriteria getDeptCriteria)
        {
            Log.Info("getDepartments");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = "";
            bool checkOP = checksessionID(sessionID, ref errorMsg);

            Department[] dept;

            if (checkOP)
            {
                try
                {

                    AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance; ;
                    DepartmentController Dept_Control = new DepartmentController(npSession);
                    dept = Dept_Control.GetDepartments(getDeptCriteria);
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                    dept = null;
                }
            }
            else
            {
                Log.Error(errorMsg);
                return null;
            }
            return dept;
        }
        #endregion

        #region create,update,delete groups
        /// <summary>
        /// Adds a group after session and name checks, refusing it when isGroupExist reports a
        /// match for the group within its departmentID; uses nHibernateSession.newInstance like
        /// addUser.
        /// </summary>
        [WebMethod]
        public GroupUpdateStatus addGroup(long sessionID, Group group)
        {
            Log.Info("addGroup");
            GroupUpdateStatus status = new GroupUpdateStatus();
            string errorMsg = "";
            bool checkOP = checksessionID(sessionID, ref errorMsg);
            status.StatusMSG = errorMsg;
            status.StatusType = InfoType.INFO;
            if (checkOP)
            {
                string output = ValidateGroupData(group);
                if (output == "OK")
                {
                    try
                    {
                        AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.newInstance;
                        GroupsController Grp_Control = new GroupsController(npSession);

                        if (Grp_Control.isGroupExist(group, group.departmentID) == false)
                        {
                            Grp_Control.AddGroups(group, ref status);
                        }
                        else
                        {
                            status.StatusMSG = "group exist";
                            status.StatusType = InfoType.ERROR;
                        }
                    }
                    catch (Exception ex)
                    {
                        // When AddGroups had already marked the status ERROR before throwing, the
                        // exception text is appended to its message, e.g. "x :
                        // System.Exception..."; otherwise the exception text replaces the message
                        // and sets ERROR.
                        if (status.StatusType == InfoType.ERROR)
                        {
                            status.StatusMSG = status.StatusMSG + " : " + ex.ToString();
                        }
                        else
                        {
                            status.StatusMSG = ex.ToString();
                            status.StatusType = InfoType.ERROR;
                        }
                    }
                }
                else
                {
                    status.StatusType = InfoType.ERROR;
                    status.StatusMSG = output;
                }
            }
            else
            {
                // StatusMSG already holds the session error copied from checksessionID above, so
                // only the type needs to change here.
                status.StatusType = InfoType.ERROR;
            }
            return status;
        }

        /// <summary>
        /// Deletes the group named by grp.groupID; group 0 is the default and is refused with a
        /// WARNING, and other IDs go to DeleteGroups, which fills the status by ref.
        /// </summary>
        [WebMethod]
        public GroupUpdateStatus deleteGroup(long sessionID, Group grp)
        {
            Log.Info("deleteGroup");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = "";
            bool checkOP = checksessionID(sessionID, ref errorMsg);
            GroupUpdateStatus status = new GroupUpdateStatus();
            status.StatusMSG = errorMsg;
            status.StatusType = InfoType.INFO;
            // The group ID is copied into the status before any branch, so every reply, including
            // refusals, names the group it concerns.
            status.groupID = grp.groupID;
            if (checkOP)
            {
                if (grp.groupID == 0)
                {
                    status.StatusType = InfoType.WARNING;
                    status.StatusMSG = "Default group cannot be deleted";
                }
                else
                {
                    try
                    {
                        AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                        GroupsController Grp_Control = new GroupsController(npSession);
                        Grp_Control.DeleteGroups(grp.groupID, ref status);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.ToString());
                        status.StatusType = InfoType.ERROR;
                        status.StatusMSG = ex.ToString();
                    }
                }
            }
            else
            {
                status.StatusType = InfoType.ERROR;
            }
            return status;
        }

        /// <summary>
        /// Updates a group after session and name checks; the groupID argument is not used in the
        /// body, and the target comes from the group object passed to UpdateGroups.
        /// </summary>
        [WebMethod]
        public GroupUpdateStatus updateGroup(long sessionID, int groupID, Group group)
        {
            Log.Info("updateGroup");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = "";
            bool checkOP = checksessionID(sessionID, ref errorMsg);
            GroupUpdateStatus status = new GroupUpdateStatus();

            status.StatusMSG = errorMsg;
            status.StatusType = InfoType.INFO;
            if (checkOP)
            {
                string output = ValidateGroupData(group);
                if (output == "OK")
                {
                    try
                    {
                        AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                        GroupsController Grp_Control = new GroupsController(npSession);

                        // The update proceeds only when isGroupExist returns false for this group
                        // and its departmentID; a match answers "Group exist" with ERROR and
                        // nothing is written.
                        if (Grp_Control.isGroupExist(group, group.departmentID) == false)
                        {
                            Grp_Control.UpdateGroups(group, ref status);
                        }
                        else
                        {
                            status.StatusMSG = "Group exist";
                            status.StatusType = InfoType.ERROR;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.ToString());
                        status.StatusMSG = ex.ToString();
                        status.StatusType = InfoType.ERROR;
                    }
                }
                else
                {
                    status.StatusType = InfoType.ERROR;
                    status.StatusMSG = output;
                }
            }
            else
            {
                status.StatusMSG = "No session ID. Please log in.";
                status.StatusType = InfoType.ERROR;
            }
            return status;
        }



        /// <summary>
        /// Returns groups matching the criteria; an invalid session is thrown as a SOAP fault,
        /// while a controller failure is logged and answered with null.
        /// </summary>
        [WebMethod]
        public Group[] getGroups(long sessionID, getGroupsCriteria getGroupsCriteria)
        {
            Log.Info("getGroups");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = checksessionID(sessionID);
            Group[] groups;
            if (errorMsg == "OK")
            {
                try
                {
                    AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                    GroupsController Grp_Control = new GroupsController(npSession);

                    groups = Grp_Control.GetGroups(getGroupsCriteria);

                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                    groups = null;
                }
            }
            else
            {
                throw new Exception(errorMsg);
            }
            return groups;
        }
        #endregion

        #region holiday maintenance
        /// <summary>
        /// Adds a holiday after session and description/date checks, refusing a date that
        /// isHolidayExist already finds for the same year, month and day.
        /// </summary>
        [WebMethod]
        public string addHolidaySchedule(long sessionID, Holiday holiday)
        {
            Log.Info("AddHolidaySchedule");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = checksessionID(sessionID);
            if (errorMsg == "OK")
            {
                string result = checkhday(holiday);
                if (result == "OK")
                {
                    try
                    {
                        AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.newInstance;
                        HolidayController Hday_Control = new HolidayController(npSession);

                        // The duplicate test is by calendar date only, so two holidays cannot
                        // share a day even with different descriptions.
                        if (Hday_Control.isHolidayExist(holiday.year, holiday.month, holiday.day) == false)
                        {
                            Hday_Control.AddHoliday(holiday);
                            return "OK";
                        }
                        else
                        {
                            return "Holiday exists";
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.ToString());
                        // An insert failure whose inner exception message starts with
                        // Common.hdayIDexist_error is reported as "Holiday ID exist."; any other
                        // failure returns just the outer exception's Message.
                        if (ex.InnerException != null && ex.InnerException.Message.StartsWith(Common.hdayIDexist_error))
                        {
                            return "Holiday ID exist.";
                        }
                        else
                        {
                            return ex.Message;
                        }
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return errorMsg;
            }
        }

        /// <summary>
        /// Deletes the holiday stored for the given year, month and day; there is no existence
        /// check here, so a missing date is left to DeleteHoliday to report.
        /// </summary>
        [WebMethod]
        public string deleteHolidaySchedule(long sessionID, int holidayyear, int holidaymonth, int holidayday)
        {
            Log.Info("DeleteHolidaySchedule");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = checksessionID(sessionID);
            if (errorMsg == "OK")
            {
                try
                {
                    AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                    HolidayController Hday_Control = new HolidayController(npSession);
                    Hday_Control.DeleteHoliday(holidayyear, holidaymonth, holidayday);
                    return "OK";

                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                    // Only an exact match with Common.hdayIDdelete_error is returned as the short
                    // message; every other failure returns the full exception text with stack
                    // trace.
                    if (ex.Message == Common.hdayIDdelete_error)
                    {
                        return ex.Message;
                    }
                    else
                    {
                        return ex.ToString();
                    }
                }
            }
            else
            {
                return errorMsg;
            }
        }

        /// <summary>
        /// Updates a holiday after the same checkhday validation used by addHolidaySchedule; there
        /// is no duplicate or existence check here, so that is left to UpdateHoliday.
        /// </summary>
        [WebMethod]
        public string updateHolidaySchedule(long sessionID, Holiday holiday)
        {
            Log.Info("UpdateHolidaySchedule");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = checksessionID(sessionID);
            if (errorMsg == "OK")
            {
                string result = checkhday(holiday);
                if (result == "OK")
                {
                    try
                    {
                        AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                        HolidayController Hday_Control = new HolidayController(npSession);
                        Hday_Control.UpdateHoliday(holiday);
                        return "OK";
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.ToString());
                        // Same split as in delete: the known update error returns its message
                        // alone, anything else returns the full exception text.
                        if (ex.Message == Common.hdayIDupdate_error)
                        {
                            return ex.Message;
                        }
                        else
                        {
                            return ex.ToString();
                        }
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return errorMsg;
            }
        }

        /// <summary>
        /// Returns holidays matching the criteria; an invalid session is thrown as a SOAP fault,
        /// while a controller failure is logged and answered with null.
        /// </summary>
        [WebMethod]
        public Holiday[] getHolidaySchedule(long sessionID, getHolidayCriteria getHolidayCriteria)
        {
            Log.Info("getHolidaySchedule");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = checksessionID(sessionID);
            Holiday[] hday;
            if (errorMsg == "OK")
            {
                try
                {
                    AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                    HolidayController Hday_Control = new HolidayController(npSession);
                    hday = Hday_Control.getHoliday(getHolidayCriteria);

                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                    hday = null;
                }
            }
            else
            {
                throw new Exception(errorMsg);
            }
            return hday;
        }
        #endregion

        #region trigger
        /// <summary>
        /// Returns triggers for one terminal filtered by the criteria; an invalid session is
        /// thrown, and a controller failure is logged and answered with null.
        /// </summary>
        [WebMethod]
        public Trigger[] getTriggers(long sessionID, string terminalID, getTriggersCriteria getTriggersCriteria)
        {
            Log.Info("getTriggers");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = checksessionID(sessionID);
            Trigger[] triggers;
            if (errorMsg == "OK")
            {
                try
                {
                    AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                    TriggerController trigger_control = new TriggerController(npSession);
                    triggers = trigger_control.GetTriggers(terminalID, getTriggersCriteria);
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                    triggers = null;
                }
            }
            else
            {
                throw new Exception(errorMsg);
            }
            return triggers;
        }

        /// <summary>
        /// Validates the trigger name, then lets AddUpdateTerminalTrigger either insert or
        /// overwrite the terminal's trigger; failures return only the exception Message, not the
        /// stack trace.
        /// </summary>
        [WebMethod]
        public string updateTrigger(long sessionID, string terminalID, Trigger trigger)
        {
            Log.Info("updateTrigger");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = checksessionID(sessionID);
            if (errorMsg == "OK")
            {
                string result = checktrigger(trigger);
                if (result == "OK")
                {
                    try
                    {
                        AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                        TriggerController trigger_control = new TriggerController(npSession);
                        trigger_control.AddUpdateTerminalTrigger(trigger, terminalID);
                        return "OK";
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.ToString());
                        return ex.Message;
                    }
                }
                else
                {
                    return result;
                }
            }
            else
            {
                return errorMsg;
            }
        }


        /// <summary>
        /// Clears triggers of the given type on one terminal, mapping the controller's string
        /// result to this method's reply.
        /// </summary>
        [WebMethod]
        public string clearTrigger(long sessionID, string terminalID, triggerType triggerType)
        {
            Log.Info("clearTrigger");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = checksessionID(sessionID);
            if (errorMsg == "OK")
            {
                try
                {
                    AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                    TriggerController Trigger_Control = new TriggerController(npSession);
                    string  result = Trigger_Control.ClearTermTrigger(terminalID, triggerType);
                    // Only an empty result maps to "Terminal ID does not exist"; any other
                    // returned value, whatever its text, is answered as "OK".
                    if (result != "")
                        return "OK";

                    return "Terminal ID does not exist";
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                    return ex.Message;
                }
            }
            else
            {
                return errorMsg;
            }
        }
        #endregion

        #region bell schedule
        /// <summary>
        /// Adds or updates a batch of bell schedules. There is no request logging, and the reply is
        /// an empty string on success, the session message when the check fails, or the full
        /// exception text.
        /// </summary>
        [WebMethod]
        public string AddOrUpdateBellSchedule(long sessionID, BellSchedule[] Bell)
        {
            string errorMsg = "";

            bool checkOP;
            AccessManagerCore.nHibernateSession npSession = null;
            BellScheduleController BellControl = null;

            try
            {
                // The session check sits inside the try, so even an exception from ValidateSession
                // is caught and returned as text.
                checkOP = checksessionID(sessionID, ref errorMsg);
                if (checkOP)
                {
                    npSession = AccessManagerCore.nHibernateSession.Instance;
                    BellControl = new BellScheduleController(npSession);
                    BellControl.AddOrUpdateBellSchedule(Bell);
                }
            }
            catch (Exception ex)
            {
                errorMsg = ex.ToString();
            }
            return errorMsg;
        }

        /// <summary>
        /// Deletes a batch of bell schedules with the same reply rules as AddOrUpdateBellSchedule:
        /// empty string on success, otherwise the session message or the exception text.
        /// </summary>
        [WebMethod]
        public string DeleteBellSchedule(long sessionID, BellSchedule[] Bell)
        {
            string errorMsg = "";

            bool checkOP;
            AccessManagerCore.nHibernateSession npSession = null;
            BellScheduleController BellControl = null;

            try
            {
                checkOP = checksessionID(sessionID, ref errorMsg);
                if (checkOP)
                {
                    npSession = AccessManagerCore.nHibernateSession.Instance;
                    BellControl = new BellScheduleController(npSession);
                    BellControl.DeleteBellSchedule(Bell);
                }
            }
            catch (Exception ex)
            {
                errorMsg = ex.ToString();
            }
            return errorMsg;
        }

        /// <summary>
        /// Returns the bell schedules for one terminal serial number; both an invalid session and a
        /// failure are logged and answered with null, so the caller cannot tell them apart.
        /// </summary>
        [WebMethod]
        public BellSchedule[] getBellSchedule(long sessionID, string terminalSN)
        {
            BellSchedule[] SN;
            string errorMsg = "";
            bool checkOP;
            AccessManagerCore.nHibernateSession npSession = null;
            BellScheduleController BellControl = null;

            try
            {
                checkOP = checksessionID(sessionID, ref errorMsg);
                if (checkOP)
                {
                    npSession = AccessManagerCore.nHibernateSession.Instance;
                    BellControl = new BellScheduleController(npSession);
                    SN = BellControl.GetBellSchedule(terminalSN);
                }
                else
                {
                    SN = null;
                    Log.Error(errorMsg);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
                SN = null;
            }
            return SN;
        }
        #endregion

        #region door schedule maintenance
        /// <summary>
        /// Writes one door-open schedule; the reply is empty on success, the session message on a
        /// failed check, or the full exception text.
        /// </summary>
        [WebMethod]
        public string UpdateDoorOpenSchedule(long sessionID, DoorSchedule Door)
        {
            string errorMsg = "";

            bool checkOP;
            AccessManagerCore.nHibernateSession npSession = null;
            DoorScheduleController DoorControl = null;

            try
            {
                checkOP = checksessionID(sessionID, ref errorMsg);
                if (checkOP)
                {
                    npSession = AccessManagerCore.nHibernateSession.Instance;
                    DoorControl = new DoorScheduleController(npSession);
                    DoorControl.updateDoorSchedule(Door);
                }
            }
            catch (Exception ex)
            {
                errorMsg = ex.ToString();
            }
            return errorMsg;
        }

        /// <summary>
        /// Returns the door-open schedule for a terminal, or null when the session is invalid or an
        /// exception occurs; errorMsg is filled in those cases but not returned.
        /// </summary>
        [WebMethod]
        public DoorSchedule getDoorOpenSchedule(long sessionID, string TerminalID)
        {
            string errorMsg = "";

            bool checkOP;
            AccessManagerCore.nHibernateSession npSession = null;
            DoorScheduleController DoorControl = null;
            DoorSchedule Door = null;

            try
            {
                checkOP = checksessionID(sessionID, ref errorMsg);
                if (checkOP)
                {
                    npSession = AccessManagerCore.nHibernateSession.Instance;
                    DoorControl = new DoorScheduleController(npSession);
                    Door = DoorControl.getDoorSchedule(TerminalID);
                }
            }
            catch (Exception ex)
            {
                errorMsg = ex.ToString();
            }
            return Door;
        }
        #endregion
        
        #region autosync
        /// <summary>
        /// Turns user auto-sync on or off through SyncDBController, which reports the outcome in
        /// the status object passed by ref; the terminal user-list methods below read this setting
        /// through IsAutoSync.
        /// </summary>
        [WebMethod]
        public AutoSyncStatus updateAutoSync(long sessionID, bool status)
        {
            Log.Info("updateAutoSync");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = "";
            bool checkOP = checksessionID(sessionID, ref errorMsg);

            AutoSyncStatus autoSyncStatus = new AutoSyncStatus();
            autoSyncStatus.StatusMSG = errorMsg;
            autoSyncStatus.StatusType = InfoType.INFO;
            if (checkOP)
            {
                try
                {
                    AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                    AccessManagerWebAPI.controller.SyncDBController syncControl = new AccessManagerWebAPI.controller.SyncDBController(npSession);
                    syncControl.autosyncupdate(status, ref autoSyncStatus);
                }
                catch (Exception ex)
                {
                    autoSyncStatus.StatusMSG =  ex.ToString();
                    autoSyncStatus.StatusType = InfoType.ERROR;
                }
            }
            else
            {
                // A failed session check replaces the checksessionID message with this fixed text,
                // so expired and missing sessions read the same.
                autoSyncStatus.StatusMSG = "No Session ID. Please log in first.";
                autoSyncStatus.StatusType = InfoType.ERROR;
            }
            return autoSyncStatus;
        }
        #endregion
        
        #region  Add, Delete, Sync User(s) into terminals
        /// <summary>
        /// Pushes a list of users to one terminal. It requires the auto-sync value to be 0 and the
        /// terminal mapping to exist, filters out unknown users and A999, and passes only the
        /// remaining IDs on to the controller.
        /// </summary>
        [WebMethod]
        public UsersToTermStatus AddUserstoTerminal(long sessionID, string[] userID, string terminalID)
        {
            Log.Info("AddUserstoterminal");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = "";
            bool checkOP = checksessionID(sessionID, ref errorMsg);

            UsersToTermStatus usertoTermStatus = new UsersToTermStatus();
            usertoTermStatus.StatusMSG = errorMsg;
            usertoTermStatus.StatusType = InfoType.INFO;
            if (checkOP)
            {
                try
                {
                    AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                    UserController userController = new UserController(npSession);
                    UserstoTerminalController userstoTermControl = new UserstoTerminalController(npSession);
                    // The config value 0 means auto-sync is off; any other value blocks manual
                    // changes with "Autosync must be disabled.".
                    int autosyncChecker = IsAutoSync(AccessManagerCore.ConfigType.UserAutoSync);

                    if (autosyncChecker == 0) //if autosync disabled, pass info to utt_control. else show error msg
                    {
                        if (userstoTermControl.IsTermMapExist(terminalID))
                        {
                            ArrayList uID = new ArrayList();
                            // Example: ["100","A999","999"] with 100 and A999 stored and 999 not
                            // gives uID = ["100"] and StatusMSG "User 999 does not exists. ", and
                            // the controller is then called with uID.
                            for (int i = 0; i < userID.Length; i++)
                            {
                                if (userController.IsUserExists(userID[i]))
                                {
                                    if (userID[i] != "A999")
                                    {
                                        uID.Add(userID[i]);
                                    }
                                }
                                else
                                {
                                    if (userID[i] != "A999")
                                    {
                                        // Messages accumulate across the loop, one sentence per
                                        // unknown ID, so several misses produce one combined text.
                                        errorMsg = errorMsg + "User " + userID[i] + " does not exists. ";
                                    }
                                    usertoTermStatus.StatusMSG = errorMsg;
                                }
                            }
                            // The controller is called only when at least one ID survived the
                            // filter; otherwise the accumulated text gets " User(s) do not exists"
                            // appended and the type becomes ERROR.
                            if (uID.Count > 0)  //1 or more user exists
                            {
                                // A new UserstoTerminalController is built on a fresh Instance
                                // call, and it fills the same status object by ref.
                                npSession = AccessManagerCore.nHibernateSession.Instance;
                                UserstoTerminalController utt_control = new UserstoTerminalController(npSession);
                                utt_control.AddUserstoTerminal(terminalID, uID, ref usertoTermStatus);
                            }
                            else //No user exist
                            {
                                errorMsg = errorMsg + " User(s) do not exists";
                                usertoTermStatus.StatusMSG = errorMsg;
                                usertoTermStatus.StatusType = InfoType.ERROR;
                            }
                        }
                        else
                        {
                            usertoTermStatus.StatusMSG = "Terminal " + terminalID + " does not exists";
                            usertoTermStatus.StatusType = InfoType.ERROR;
                        }
                    }
                    else
                    {
                        errorMsg = "Autosync must be disabled.";
                        usertoTermStatus.StatusMSG = errorMsg;
                        usertoTermStatus.StatusType = InfoType.ERROR;
                    }
                }
                catch (Exception ex)
                {
                    usertoTermStatus.StatusMSG = ex.ToString();
                    usertoTermStatus.StatusType = InfoType.ERROR;
                }
            }
            else
            {
                usertoTermStatus.StatusMSG = "No session ID. Please log in.";
                usertoTermStatus.StatusType = InfoType.ERROR;
            }
            return usertoTermStatus;
        }

        /// <summary>
        /// Removes users from one terminal under the same auto-sync and terminal-mapping rules as
        /// AddUserstoTerminal, but each ID is tested for membership in that terminal rather than
        /// for existence as a user.
        /// </summary>
        [WebMethod]
        public UsersToTermStatus DeleteUsersFromTerminal(long sessionID, string[] userID, string terminalID)
        {
            Log.Info("DeleteUsersFromTerminal");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = "";
            bool checkOP = checksessionID(sessionID, ref errorMsg);

            UsersToTermStatus usertoTermStatus = new UsersToTermStatus();
            usertoTermStatus.StatusMSG = errorMsg;
            usertoTermStatus.StatusType = InfoType.INFO;
            if (checkOP)
            {
                try
                {
                    AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                    // The DAO answers whether a user is already assigned to this terminal; that
                    // membership test decides which IDs are removed.
                    TerminalUserDAO utt_DAO = new TerminalUserDAO(npSession);
                    UserstoTerminalController userstoTermControl = new UserstoTerminalController(npSession);                
                    int autosyncChecker = IsAutoSync(AccessManagerCore.ConfigType.UserAutoSync);

                    if (autosyncChecker == 0)
                    {
                        if (userstoTermControl.IsTermMapExist(terminalID))
                        {
                            ArrayList uID = new ArrayList();
                            for (int i = 0; i < userID.Length; i++)
                            {
                                // IDs not found on the terminal are skipped and reported, and A999
                                // is never put in the removal list even when it is present on the
                                // terminal.
                                if (utt_DAO.IsTerminalUserExist(userID[i], terminalID))
                                {
                                    if (userID[i] != "A999")
                                    {
                                        uID.Add(userID[i]);
                                    }
                                }
                                else
                                {
                                    if (userID[i] != "A999")
                                    {
                                        errorMsg = errorMsg + "User " + userID[i] + " does not exists in terminal. ";
                                    }
                                    usertoTermStatus.StatusMSG = errorMsg;
                                }
                            }
                            // Removal runs only when at least one ID passed the membership test;
                            // an empty list produces an ERROR with the accumulated messages.
                            if (uID.Count > 0)  //1 or more user exists
                            {
                                npSession = AccessManagerCore.nHibernateSession.Instance;
                                UserstoTerminalController utt_control = new UserstoTerminalController(npSession);
                                utt_control.DeleteUsersfromTerminal(terminalID, uID, ref usertoTermStatus);
                            }
                            else //No user exist
                            {
                                errorMsg = errorMsg + " User(s) do not exists in terminal";
                                usertoTermStatus.StatusMSG = errorMsg;
                                usertoTermStatus.StatusType = InfoType.ERROR;
                            }
                        }
                        else
                        {
                            usertoTermStatus.StatusMSG = "Terminal " + terminalID + " does not exists";
                            usertoTermStatus.StatusType = InfoType.ERROR;
                        }
                    }
                    else
                    {
                        errorMsg = "Autosync must be disabled.";
                        usertoTermStatus.StatusMSG = errorMsg;
                        usertoTermStatus.StatusType = InfoType.ERROR;
                    }
                }
                catch (Exception ex)
                {
                    usertoTermStatus.StatusMSG = ex.ToString();
                    usertoTermStatus.StatusType = InfoType.ERROR;
                }
            }
            else
            {
                usertoTermStatus.StatusMSG = "No session ID. Please log in.";
                usertoTermStatus.StatusType = InfoType.ERROR;
            }
            return usertoTermStatus;
        }

        /// <summary>
        /// Sends the full user list for a terminal to SyncUserstoTerminal. Unlike the add and
        /// delete methods, A999 is kept in the list and is added when the caller leaves it out.
        /// </summary>
        [WebMethod]
        public UsersToTermStatus SyncallUserstoTerminal(long sessionID, string[] userID, string terminalID)
        {
            Log.Info("SyncallUserstoTerminal");
            Log.Info(String.Format("sessionid:{0} clientIP: {1}", sessionID, HttpContext.Current.Request.UserHostAddress.ToString()));
            string errorMsg = "";
            bool checkOP = checksessionID(sessionID, ref errorMsg);

            UsersToTermStatus usertoTermStatus = new UsersToTermStatus();
            usertoTermStatus.StatusMSG = errorMsg;
            usertoTermStatus.StatusType = InfoType.INFO;
            if (checkOP)
            {
                try
                {
                    AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
                    UserController userController = new UserController(npSession);
                    UserstoTerminalController userstoTermControl = new UserstoTerminalController(npSession);
                    int autosyncChecker = IsAutoSync(AccessManagerCore.ConfigType.UserAutoSync);

                    if (autosyncChecker == 0) //if autosync disabled, pass info to utt_control. else show error msg
                    {
                        if (userstoTermControl.IsTermMapExist(terminalID))
                        {
                            ArrayList uID = new ArrayList();
                            // Records whether A999 was supplied and also found stored; when it was
                            // not, A999 is appended after the loop.
                            bool chkA999 = false;
                            for (int i = 0; i < userID.Length; i++)
                            {
                                if (userController.IsUserExists(userID[i]))
                                {
                                    // A999 is flagged only on this branch; if A999 is supplied but
                                    // not found, no message is added, the flag stays false, and
                                    // A999 is still appended below.
                                    if (userID[i] == "A999")
                                        chkA999 = true;
                                    uID.Add(userID[i]);
                                }
                                else
                                {
                                    if (userID[i] != "A999")
                                    {
                                        errorMsg = errorMsg + "User " + userID[i] + " does not exists. ";
                                    }
                                    usertoTermStatus.StatusMSG = errorMsg;
                                }
                            }
                            // Example: input ["100"] with 100 stored gives uID = ["100","A999"];
                            // input ["A999","100"] with both stored keeps that order and adds
                            // nothing.
                            if (!chkA999)
                            {
                                uID.Add("A999");
                            }
                            // Because A999 is always in the list by this point, the sync call
                            // below always runs once the terminal exists.
                            if (uID != null)  //1 or more user exists
                            {
                                npSession = AccessManagerCore.nHibernateSession.Instance;
                                UserstoTerminalController utt_control = new UserstoTerminalController(npSession);
                                // The sync goes through userstoTermControl built at the start of
                                // the try, which fills the shared status object by ref.
                                userstoTermControl.SyncUserstoTerminal(terminalID, uID, ref usertoTermStatus);
                            }
                            else //No user exist
                            {
                                errorMsg = errorMsg + " User(s) do not exists";
                                usertoTermStatus.StatusMSG = errorMsg;
                                usertoTermStatus.StatusType = InfoType.ERROR;
                            }
                        }
                        else
                        {
                            usertoTermStatus.StatusMSG = "Terminal " + terminalID + " does not exists";
                            usertoTermStatus.StatusType = InfoType.ERROR;
                        }
                    }
                    else
                    {
                        errorMsg = "Autosync must be disabled.";
                        usertoTermStatus.StatusMSG = errorMsg;
                        usertoTermStatus.StatusType = InfoType.ERROR;
                    }
                }
                catch (Exception ex)
                {
                    usertoTermStatus.StatusMSG = ex.ToString();
                    usertoTermStatus.StatusType = InfoType.ERROR;
                }
            }
            else
            {
                usertoTermStatus.StatusMSG = "No session ID. Please log in.";
                usertoTermStatus.StatusType = InfoType.ERROR;
            }
            return usertoTermStatus;
        }
        #endregion

        #region validate session
        /// <summary>
        /// String-returning session check used by methods that report errors as text: sessionID 0
        /// gives the "No session ID" message, while any other value, negative ones included, is
        /// passed to ValidateSession with the caller's host address.
        /// </summary>
        private string checksessionID(long sessionID)
        {
            // A sessionID of 0 means no session was supplied, so this path skips SessionController
            // entirely.
            if (sessionID != 0)
            {
                SessionController sc = new SessionController();
                if (!(sc.ValidateSession(sessionID, HttpContext.Current.Request.UserHostAddress.ToString())))
                {
                    Log.Info("Invalid session, try login again....");
                    return "Invalid session, try login again....";
                }
                 // "OK" is the success value every caller compares against.
                 return "OK";
            }
            return "No session ID. Please log in first.";
        }
        /// <summary>
        /// Flag-returning session check used by the status-object methods; it writes errorMsg only
        /// on failure, so on success the caller's string keeps its starting value, which here is
        /// always "".
        /// </summary>
        private bool checksessionID(long sessionID, ref string errorMsg)
        {
            bool hasValidSessionID = true;
            // Only positive IDs are sent to ValidateSession; zero and negative IDs fail at once
            // with the "No session ID" message, unlike the string overload, which validates
            // negative IDs.
            if (sessionID > 0)
            {
                SessionController sc = new SessionController();
                if (!(sc.ValidateSession(sessionID, HttpContext.Current.Request.UserHostAddress.ToString())))
                {
                    errorMsg = "Invalid session, try login again....";
                    hasValidSessionID = false;
                    Log.Error(errorMsg);
                }
            }
            else
            {
                errorMsg = "No session ID. Please log in first.";
                Log.Error(errorMsg);
                hasValidSessionID = false;
            }
            return hasValidSessionID;
        }
        #endregion

        #region validate user,dept,bell..
        /// <summary>
        /// Checks a user's fields in a fixed order and returns the first broken rule, or "OK"; it
        /// may also clear user.status.autoMatch on the object passed in.
        /// </summary>
        private string checkuser(User user)
        {
            // A user whose userID is null skips every check and is reported as "OK".
            if (user.userID != null)
            {
                int userID_length = user.userID.Length;
                // password, firstName, lastName and otherName must not be null, since the length
                // of each is read before any rule is tested.
                int password_length = user.password.Length;
                string chk_userID = user.userID.ToUpper();
                string chk_password = user.password.ToUpper();


                int first_name_len = user.firstName.Length;
                int last_name_len = user.lastName.Length;
                int other_name_len = user.otherName.Length;


                // The user ID must be 3 to 15 characters and the password at most 9; e.g. "AB"
                // fails the first rule and a 16-character ID fails the second.
                if (userID_length < 3)
                    return "userID cannot be less than 3 characters.";
                if (userID_length > 15)
                    return "userID cannot be more than 15 characters.";
                if (password_length > 9)
                    return "Password maximum number of characters is 9";

                // The A999 test comes before the character-set tests, so "a999" is reported as the
                // default user rather than as bad characters, because comparison uses the
                // uppercased ID.
                if (chk_userID == "A999")
                {
                    return "User A999 is a default user.";
                }
                else if (validate(chk_userID) == false)
                {
                    // Both ID and password are uppercased before validate, so lower-case a, b and
                    // c are accepted as well; "12ab" passes while "12D" fails.
                    return "User ID only allow [0-9, A-C].";
                }
                else if (validate(chk_password) == false)
                {
                    return "Password only allow [0-9, A-C].";
                }
                // Each name part is limited to 19 characters; the checks run first name, last
                // name, then other name.
                if (first_name_len > 19)
                {
                    return "User first name cannot be longer than 19 characters.";
                }
                if (last_name_len > 19)
                {
                    return "User last name cannot be longer than 19 characters.";
                }
                if (other_name_len > 19)
                {
                    return "User other name cannot be longer than 19 characters.";
                }

                if (password_length < 0)
                {
                    user.status.password = false;
                }

                // Auto-match is switched off when neither fingerprint nor smart card is enabled,
                // so the stored user never has it set without one of them; this change does not
                // alter the returned "OK".
                if (user.status.autoMatch && (user.status.fingerprint == false && user.status.smartCard == false))
                {
                    user.status.autoMatch = false;
                }
            }
            return "OK";
        }

        /// <summary>
        /// Accepts a department whose name is 1 to 10 characters and whose description is 1 to 49
        /// characters; both fields must be non-null because their lengths are read first.
        /// </summary>
        private string ValidateDeptData(Department dept)
        {
            int dname = dept.departmentName.Length;
            int ddesc = dept.departmentDescription.Length;

            // Name length is checked before description, so a department that breaks both rules
            // reports only the name problem.
            if (dname <= 10)
            {
                if (dname <= 0)
                {
                    return "No department name not allowed";
                }
                if (ddesc <= 0)
                {
                    return "No Department description not allowed.";
                }
                // The test is ">= 50", so exactly 50 characters is already rejected even though
                // the message says "longer than 50".
                if (ddesc >= 50)
                {
                    return "Department description should not be longer than 50 characters";
                }
            }
            else
            {
                return "Department Name exceeds  10 characters.";
            }
            return "OK";
        }

        /// <summary>
        /// Accepts a group name of 1 to 20 characters; e.g. 21 characters returns the length
        /// message and an empty name returns the empty message.
        /// </summary>
        private string ValidateGroupData(Group grp)
        {
            int gname = grp.groupName.Length;

            if (gname < 1)
            {
                return "Group Name cannot be empty.";
            }
            else if (gname > 20)
            {
                return "Group Name cannot be longer than 20 characters.";
            }
            return "OK";
        }

        /// <summary>
        /// Accepts a holiday whose description is 1 to 49 characters and whose year, month and day
        /// form a real date; the date test relies on DateTime.Parse throwing.
        /// </summary>
        private string checkhday(Holiday hday)
        {
            int hdesc = hday.description.Length;

            if (hdesc < 1)
            {
                return "Holiday Description cannot be empty.";
            }
            else if (hdesc >= 50)
            {
                return "Holiday Description cannot be longer than 50 characters.";
            }

            // Builds text such as year-month-day without zero padding, e.g. month 3 and day 7 give
            // "...-3-7"; DateTime.Parse accepts that form.
            string input = hday.year.ToString() + "-" + hday.month.ToString() + "-" + hday.day.ToString();
            try
            {
                // Parsing is done twice and the result is not used; only whether an exception is
                // thrown matters, and a day 31 in a 30-day month fails here and returns the
                // parser's message.
                string output = DateTime.Parse(DateTime.Parse(input).ToString("yyyy-MM-dd")).ToString();
                return "OK";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Accepts a trigger name of 1 to 8 characters; a 9-character name returns the length
        /// message.
        /// </summary>
        private string checktrigger(Trigger trigger)
        {
            int tname = trigger.triggerName.Length;

            if (tname < 1)
            {
                return "Trigger name cannot be null";
            }
            else if (tname > 8)
            {
                return "Trigger name cannot be longer than 8 characters.";
            }
            return "OK";
        }

        /// <summary>
        /// Returns true only when every character is a digit 0-9 or one of A, B, C; e.g. "1A2"
        /// passes and "1D" fails at "D". An empty string has no characters to test and returns
        /// true.
        /// </summary>
        private bool validate(string data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                switch (data[i].ToString())
                {
                    case "0":
                        break;
                    case "1":
                        break;
                    case "2":
                        break;
                    case "3":
                        break;
                    case "4":
                        break;
                    case "5":
                        break;
                    case "6":
                        break;
                    case "7":
                        break;
                    case "8":
                        break;
                    case "9":
                        break;
                    case "A":
                        break;
                    case "B":
                        break;
                    case "C":
                        break;
                    // Any character outside the listed cases, including lower case and symbols,
                    // ends the scan with false at once.
                    default:
                        return false;

                }//case
            }//for
            return true;
        }
        #endregion dept,groups,validate

        #region IsAutoSync
        /// <summary>
        /// Reads the given config entry's integer value through ConfigDAO on the shared
        /// nHibernateSession.Instance; the terminal user-list methods treat 0 as auto-sync
        /// disabled.
        /// </summary>
        private int IsAutoSync(AccessManagerCore.ConfigType config)
        {
            AccessManagerCore.nHibernateSession npSession = AccessManagerCore.nHibernateSession.Instance;
            AccessManagerCore.ConfigDAO configDao = new AccessManagerCore.ConfigDAO(npSession);

            return configDao.getValue(config);
        }
        #endregion
    }
}
