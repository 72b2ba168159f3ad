/*
 * Implements the web API's batch calls for employees and departments and its event log query, on
 * top of the data-layer DAOs. Each call opens its own DAO on nHibernateSession.Instance inside a
 * using block. Batch calls walk the input list one item at a time, counting the items that succeed
 * and collecting a message for each item that is skipped or that throws inside a try block.
 * ApiResult.Of turns that count and those messages into a SvcRepsonse. AddOrUpdateEmployee updates
 * the users it finds and passes the rest to AddEmployee, then merges that call's result into its
 * own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AccessManagerCore;
using NHibernate.Linq;

namespace AMS.API
{
    /// <summary>Builds the response of a batch call: SUCCESS when no item failed, else ERROR naming the failed items.</summary>
    internal static class ApiResult
    {
        /// <summary>
        /// The status depends only on the error list, so an empty input gives SUCCESS with "0 ...".
        /// For example, Of(3, "employee(s) added", ["X already exists"]) gives ERROR with the
        /// message "3 employee(s) added; X already exists".
        /// </summary>
        public static SvcRepsonse Of(int pDone, string pWhat, List<string> pErrors)
        {
            SvcRepsonse response = new SvcRepsonse();
            response.ResponseStatus = pErrors.Count == 0 ? SVC_RESPONSE_STATUS.SUCCESS : SVC_RESPONSE_STATUS.ERROR;
            response.Message = string.Format("{0} {1}", pDone, pWhat) + (pErrors.Count == 0 ? "" : "; " + string.Join("; ", pErrors));
            return response;
        }
    }

    /// <summary>The employee calls of the web API, on the users of the data layer.</summary>
    public class API_DAO_Employee
    {
        public IList<Employee> getEmployees(getEmployeeCriteria pCriteria)
        {
            using (UserDAO dao = new UserDAO(nHibernateSession.Instance))
            {
                // A null criteria object falls back to a fresh UsersCriteria, and this code sets
                // none of its filter fields.
                UsersCriteria crit = pCriteria == null ? new UsersCriteria() : pCriteria.generateUsersCriteria();
                // ToList runs the projection while the DAO is still open. Returning the lazy
                // Select would enumerate it only after the using block had disposed the DAO.
                return dao.GetUsersWithPaging(crit).Select(u => new Employee(u)).ToList();
            }
        }

        /// <summary>
        /// Reads the auto-sync setting from the config table, and the result is passed to every
        /// Save or Update in a batch.
        /// </summary>
        private static bool AutoSync()
        {
            using (ConfigDAO config = new ConfigDAO(nHibernateSession.Instance))
                return config.getAutoSyncStatus() == AUTOSYNCSTATUS.ENABLE;
        }

        /// <summary>
        /// Adds each employee as a new user (ID in upper case, card number defaulting to the new
        /// numeric ID); an employee whose ID is empty or already used is reported and skipped.
        /// </summary>
        public SvcRepsonse AddEmployee(List<Employee> pEmployees)
        {
            List<string> errors = new List<string>();
            int done = 0;
            // The setting is read once before the loop, so every user in the batch is saved under
            // the same value even if the config changes during the call.
            bool autoSync = AutoSync();
            using (UserDAO dao = new UserDAO(nHibernateSession.Instance))
            {
                foreach (Employee emp in pEmployees)
                {
                    // A null employee and an empty UserID both produce the same generic message,
                    // and neither gets a per-ID entry.
                    if (emp == null || string.IsNullOrEmpty(emp.UserID)) { errors.Add("employee without UserID"); continue; }
                    if (dao.getUser(emp.UserID) != null) { errors.Add(emp.UserID + " already exists"); continue; }
                    try
                    {
                        UserMap user = new UserMap();
                        // The ID is generated before CardSN is set because it is the default card
                        // number: with ID 57 and no CardSN, CardSN becomes "57".
                        user.ID = dao.GenerateID();
                        user.UserID = emp.UserID.ToUpper();
                        user.FirstName = emp.FirstName ?? "";
                        user.LastName = emp.LastName ?? "";
                        user.OtherName = emp.OtherName ?? "";
                        user.Password = "";
                        user.AdminLevel = "PERSONALUSER";
                        user.CardSN = string.IsNullOrEmpty(emp.CardSN) ? user.ID.ToString() : emp.CardSN;
                        user.Active = emp.Active;
                        user.UseCard = true;
                        user.ExpiryDate = emp.ExpiryDate;
                        // When DepartmentIDs is null, the user is saved with no department links.
                        foreach (int dept in emp.DepartmentIDs ?? new int[0]) user.AddDept(new UserDeptMap(dept));
                        dao.Save(user, autoSync);
                        done++;
                    }
                    catch (Exception ex)
                    {
                        // A throw from GenerateID or Save records the user ID with the exception
                        // text. The loop then moves on without counting that employee.
                        errors.Add(emp.UserID + ": " + ex.Message);
                    }
                }
            }
            return ApiResult.Of(done, "employee(s) added", errors);
        }

        /// <summary>Updates the employees that exist (the fields their UpdateCriteria selects) and adds the others.</summary>
        public SvcRepsonse AddOrUpdateEmployee(List<Employee> pEmployees)
        {
            List<string> errors = new List<string>();
            List<Employee> newOnes = new List<Employee>();
            int done = 0;
            bool autoSync = AutoSync();
            using (UserDAO dao = new UserDAO(nHibernateSession.Instance))
            {
                foreach (Employee emp in pEmployees)
                {
                    // A null employee finds no user and lands in newOnes, where AddEmployee
                    // reports it as "employee without UserID".
                    UserMap user = emp == null ? null : dao.getUser(emp.UserID);
                    if (user == null) { newOnes.Add(emp); continue; }
                    try
                    {
                        // Only the fields flagged in the employee's UpdateCriteria are copied.
                        // With the default all-false criteria, the user is still updated and
                        // counted but nothing changes.
                        emp.UpdateUserMapProps(ref user);
                        dao.Update(user, autoSync);
                        done++;
                    }
                    catch (Exception ex)
                    {
                        errors.Add(emp.UserID + ": " + ex.Message);
                    }
                }
            }
            if (newOnes.Count > 0)
            {
                // This runs after the first DAO is disposed, and AddEmployee opens its own.
                // Counting here is all-or-nothing: with 2 updates and 3 new employees of which 1
                // fails, done stays 2 and the message reads "2 employee(s) added or updated; 2
                // employee(s) added; X already exists".
                SvcRepsonse added = AddEmployee(newOnes);
                if (added.ResponseStatus != SVC_RESPONSE_STATUS.SUCCESS) errors.Add(added.Message);
                else done += newOnes.Count;
            }
            return ApiResult.Of(done, "employee(s) added or updated", errors);
        }

        public SvcRepsonse DeleteEmployee(List<string> pUserIDs)
        {
            List<string> errors = new List<string>();
            int done = 0;
            using (UserDAO dao = new UserDAO(nHibernateSession.Instance))
            {
                foreach (string id in pUserIDs)
                {
                    // An unknown ID is reported and skipped, so it never reaches the delete calls.
                    if (dao.getUser(id) == null) { errors.Add(id + " not found"); continue; }
                    try
                    {
                        // Both deletes share one try, so a throw from either records the ID with
                        // the exception text and leaves done unchanged.
                        dao.DeleteByUserID(id);
                        dao.deleteUserSMSEmailByUserID(id);
                        done++;
                    }
                    catch (Exception ex)
                    {
                        errors.Add(id + ": " + ex.Message);
                    }
                }
            }
            return ApiResult.Of(done, "employee(s) deleted", errors);
        }
    }

    /// <summary>The department calls of the web API.</summary>
    public class API_DAO_Departments
    {
        public IList<Department> getDepartments()
        {
            using (DepartmentDAO dao = new DepartmentDAO(nHibernateSession.Instance))
                return dao.getDepartments().Select(d => new Department(d)).ToList();
        }

        /// <summary>
        /// Adds the departments that do not exist (an ID of 0 or less gets a new one); an existing
        /// one is updated when pUpdateExisting is set and reported otherwise.
        /// </summary>
        public SvcRepsonse AddOrUpdateDepartments(List<Department> pDepartments, bool pUpdateExisting)
        {
            List<string> errors = new List<string>();
            int done = 0;
            using (DepartmentDAO dao = new DepartmentDAO(nHibernateSession.Instance))
            {
                foreach (Department dept in pDepartments)
                {
                    try
                    {
                        // An ID of 0 or less never matches and always creates a new department. A
                        // positive ID that is not found is created under that same ID.
                        DepartmentMap map = dept.DepartmentID > 0 ? dao.getDepartment(dept.DepartmentID) : null;
                        if (map == null)
                        {
                            map = new DepartmentMap();
                            // Only a non-positive ID is replaced by GenerateID, so a caller can
                            // choose the IDs of the new departments.
                            map.DepartmentID = dept.DepartmentID > 0 ? dept.DepartmentID : dao.GenerateID();
                            map.DepartmentName = dept.DepartmentName;
                            map.DepartmentDesc = dept.DepartmentDesc;
                            dao.Save(map, "");
                        }
                        else if (pUpdateExisting)
                        {
                            map.DepartmentName = dept.DepartmentName;
                            map.DepartmentDesc = dept.DepartmentDesc;
                            dao.Update(map, "");
                        }
                        else
                        {
                            // The continue skips done++, so a refused existing department is
                            // reported but not counted.
                            errors.Add("department " + dept.DepartmentID + " already exists");
                            continue;
                        }
                        // Counts both inserted and updated departments.
                        done++;
                    }
                    catch (Exception ex)
                    {
                        errors.Add("department " + dept.DepartmentID + ": " + ex.Message);
                    }
                }
            }
            return ApiResult.Of(done, "department(s) saved", errors);
        }

        /// <summary>Updates the name and description of existing departments; unknown IDs are reported.</summary>
        public SvcRepsonse UpdateDepartments(List<Department> pDepartments)
        {
            List<string> errors = new List<string>();
            int done = 0;
            using (DepartmentDAO dao = new DepartmentDAO(nHibernateSession.Instance))
            {
                foreach (Department dept in pDepartments)
                {
                    // There is no try/catch here, so an exception from getDepartment or Update
                    // ends the whole call, and the earlier updates are not reported in a response.
                    DepartmentMap map = dao.getDepartment(dept.DepartmentID);
                    if (map == null) { errors.Add("department " + dept.DepartmentID + " not found"); continue; }
                    map.DepartmentName = dept.DepartmentName;
                    map.DepartmentDesc = dept.DepartmentDesc;
                    dao.Update(map, "");
                    done++;
                }
            }
            return ApiResult.Of(done, "department(s) updated", errors);
        }

        public SvcRepsonse DeleteDepartments(List<int> pIDs)
        {
            List<string> errors = new List<string>();
            int done = 0;
            using (DepartmentDAO dao = new DepartmentDAO(nHibernateSession.Instance))
            {
                foreach (int id in pIDs)
                {
                    // Each ID is looked up before deleting, so an unknown one gets a "not found"
                    // message instead of a call to Delete.
                    DepartmentMap map = dao.getDepartment(id);
                    if (map == null) { errors.Add("department " + id + " not found"); continue; }
                    dao.Delete(map, "");
                    done++;
                }
            }
            return ApiResult.Of(done, "department(s) deleted", errors);
        }
    }

    /// <summary>The event log call of the web API.</summary>
    public class API_DAO_Event_Logs
    {
        /// <summary>The logs after LastLogID matching the criteria, oldest first, at most MaxRows (all when 0).</summary>
        public IList<Event_Log> getEvent_Logs(getEvent_LogCritera pCriteria)
        {
            // A null criteria object becomes a default one: LastLogID 0, MaxRows 0 and no user,
            // terminal or date filter.
            getEvent_LogCritera crit = pCriteria ?? new getEvent_LogCritera();
            using (EventLogsDAO dao = new EventLogsDAO(nHibernateSession.Instance))
            {
                // The DAO does the filtering and ordering, and ToList builds the Event_Log objects
                // before the DAO is disposed at the end of the using block.
                return dao.LogsAfter(crit.LastLogID, crit.UserID, crit.TerminalSN, crit.FromDate, crit.ToDate, crit.MaxRows)
                    .Select(l => new Event_Log(l)).ToList();
            }
        }
    }
}
