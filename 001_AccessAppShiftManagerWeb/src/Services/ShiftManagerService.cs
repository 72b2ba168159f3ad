/*
 * Exposes shift, user, department and shift-report data to RIA Services clients through query
 * methods and Add/Update/Delete operations on mapped entities. The class holds no fields: every
 * method builds its own DAO and, where filtering is needed, a criteria object, hands the call to
 * it, and wraps any returned list with AsQueryable. Shift saves go through a private copy step.
 * That step moves client-sent values and time roundings onto either a new shift or one freshly
 * loaded from storage, and the DAO then writes that shift. Report reads share one user and
 * date-range criteria shape, and ProcessShiftReportData runs stored procedures before it counts
 * the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.ServiceModel.DomainServices.Server;
using AccessManagerCore;
using System.ServiceModel.DomainServices.Hosting;
using Iesi.Collections.Generic;
using AMS.API;

namespace AccessApp_ShiftManager.Web.Services
{
    /// <summary>
    /// The attribute makes WCF RIA Services generate client-side proxies for the public query and
    /// change methods below.
    /// </summary>
    [EnableClientAccessAttribute()]
    public class ShiftManagerService : DomainService
    {
        /// <summary>
        /// Returns every department the DAO gives back, with no filter; AsQueryable throws
        /// ArgumentNullException if the DAO returns null instead of a list.
        /// </summary>
        public IQueryable<DepartmentMap> getDeptartmentMap()
        {
            IList<DepartmentMap> lDepartments = null;
            DepartmentDAO lDAO = new DepartmentDAO();

            lDepartments = lDAO.getDepartments();
            
            return lDepartments.AsQueryable<DepartmentMap>();
        }

        public int getCount()
        {
            return 21;
        }

    // User member

        public IQueryable<UserMap> getUserMap(int pShiftID,int pGroupID,int pDeptID,string pUserID,string pFName, string pLName, int pPageSize, int pPageIndx) 
        {

            IList<UserMap> lUsers = null;
            UserDAO userDAO = new UserDAO();
            // All eight parameters go into the criteria unchanged, so filtering and paging both
            // happen inside getUsersWithCriteria. For example, a page size of 20 and an index of 2
            // are passed as they are, with no check here on zero or negative values.
            UsersCriteria lCriteria = new UsersCriteria();

            lCriteria.userIDField = pUserID;
            lCriteria.departmentIDField = pDeptID;
            lCriteria.groupIDField = pGroupID;
            lCriteria.shiftIDField = pShiftID;
            lCriteria.firstNameField = pFName;
            lCriteria.lastNameField = pLName;
            lCriteria.pageSize = pPageSize;
            lCriteria.pageIndex = pPageIndx;
            
            lUsers = userDAO.getUsersWithCriteria(lCriteria);
            
            return lUsers.AsQueryable<UserMap>();
        }

        public void AddUserMap(UserMap pUser)
        {
        }

        public void UpdateUserMap(UserMap pUser)
        {
            if (pUser.UserShiftMap.Count > 0) { }
        }

        public void DeleteUserMap(UserMap pUser) 
        { 
        }
        
    
    // EmployeeShiftUserMap  member

        public IQueryable<EmployeeShiftUsersMap> GetEmployeeShiftUsersMap(int pShiftID) 
        {

            IList<EmployeeShiftUsersMap> lUserShifts = null;
            ShiftDAO lShiftDAO = new ShiftDAO();
            ShiftUserCriteria lCriteria = new ShiftUserCriteria();

            // Only the shift ID is set on the criteria, so the DAO's result is filtered by that
            // shift alone.
            lCriteria.ShiftID = pShiftID;
            lUserShifts = lShiftDAO.getEmployeeShiftUser(lCriteria);

            return lUserShifts.AsQueryable<EmployeeShiftUsersMap>();
        }

        public void AddEmployeeShiftUsersMap(EmployeeShiftUsersMap pUserShift)
        {
            ShiftDAO lShiftDAO = new ShiftDAO();

            // The client-sent map object is handed to the DAO as received, with no copy or field
            // check.
            lShiftDAO.SaveUserShifts(pUserShift);
            
        }

        public void UpdateEmployeeShiftUsersMap(EmployeeShiftUsersMap pUserShift)
        {
        }

        public void DeleteEmployeeShiftUsersMap(EmployeeShiftUsersMap pUserShift)
        {

            ShiftDAO lShiftDAO = new ShiftDAO();

            lShiftDAO.DeleteUserShifts(pUserShift);

        }
  
    // Shifts only
        public IQueryable<EmployeeShiftMap> GetSingleEmployeeShiftMap(int pShiftID) 
        {
            IList<EmployeeShiftMap> lShifts = null;
            ShiftDAO lShiftDAO = new ShiftDAO();

            // The list is created before the lookup, so a missing shift yields an empty query
            // rather than null, and a found shift gives exactly one element.
            lShifts = new List<EmployeeShiftMap>();
            EmployeeShiftMap lShift = lShiftDAO.getShifts(pShiftID);
            if (lShift != null)
                lShifts.Add(lShift);
            
            return  lShifts.AsQueryable<EmployeeShiftMap>();

        }
    // Shift Combined with User Shift 

        public IQueryable<EmployeeShiftMap> GetEmployeeShiftMap() 
        {

            IList<EmployeeShiftMap> lShifts = null;
            ShiftDAO lShiftDAO = new ShiftDAO();

            lShifts = lShiftDAO.getShifts();
            
            return lShifts.AsQueryable<EmployeeShiftMap>();
        }

        public void AddEmployeeShiftMap(EmployeeShiftMap shift)
        {
            ShiftDAO lShiftDAO = new ShiftDAO();
            EmployeeShiftMap lNShift = new EmployeeShiftMap();
            
            // Every incoming rounding has its ID cleared before copying, so none carries a
            // client-side ID into the new shift's save.
            foreach(EmployeeShiftTimeRounding lTR in shift.TimeRoundings)
            {
                lTR.ID = 0;
            }

            // Values are copied into a new shift object, not the client's instance, and that new
            // object is what gets saved; the keys generated by the save are then copied back onto
            // the client's object.
            assginShiftValues(ref lNShift,ref shift);

            lShiftDAO.UpdateOrSaveShifts(lNShift);

            // The ShiftID assigned by the save is written back onto the caller's entity.
            shift.ShiftID = lNShift.ShiftID;

            // Merging time resolutions with user values
            foreach(EmployeeShiftTimeRounding tr in lNShift.TimeRoundings)
            {
                ISet<EmployeeShiftTimeRounding> lSet = shift.TimeRoundings;       
                
                // Roundings are matched by TimeRounding_ID, and only the first match receives the
                // saved row's ID. For example, if client roundings with TimeRounding_ID 3 and 5
                // are saved as rows 41 and 42, the client's 3 gets ID 41 and its 5 gets 42. A
                // saved rounding with no client match is skipped.
                var CurrentTR = lSet.Where(t => t.TimeRounding_ID == tr.TimeRounding_ID);
                if (CurrentTR.Count() >=1)
                {
                    EmployeeShiftTimeRounding TR = CurrentTR.First();
                    TR.ID = tr.ID;
                    // Points the client rounding at the client shift, not at lNShift, so the
                    // caller's object graph refers only to its own objects.
                    TR.EmployeeShiftMap = shift;
                }
                
            }
        }

        public void UpdateEmployeeShiftMap(EmployeeShiftMap shift)
        {
            ShiftDAO lShiftDAO = new ShiftDAO();

            // The stored shift is loaded first, so the update edits the persisted instance. If no
            // shift has this ID and the DAO returns null, the copy step throws
            // NullReferenceException on its first assignment.
            EmployeeShiftMap lOldShift = lShiftDAO.getShifts(shift.ShiftID);

            assginShiftValues(ref lOldShift,ref shift);

            lShiftDAO.UpdateOrSaveShifts(lOldShift);
        }

        public void DeleteEmployeeShiftMap(EmployeeShiftMap shift) 
        {
            ShiftDAO lShiftDAO = new ShiftDAO();

            // Only ShiftID is used; every other field of the sent entity is ignored.
            lShiftDAO.DeleteShifts(shift.ShiftID);
        }


    // User Shift
        public IQueryable<EmployeeShift> GetEmployeeShift(int pShiftID) 
        {
            IList<EmployeeShiftUsersMap> lUserShifts = null;
            ShiftDAO lShiftDAO = new ShiftDAO();
            ShiftUserCriteria lCriteria = new ShiftUserCriteria();

            lCriteria.ShiftID = pShiftID;
            // Runs the same lookup as GetEmployeeShiftUsersMap, then wraps each row in an
            // EmployeeShift, keeping the DAO's order.
            lUserShifts = lShiftDAO.getEmployeeShiftUser(lCriteria);

            IList<EmployeeShift> lRetValue = new List<EmployeeShift>();
            
            foreach(EmployeeShiftUsersMap lUserS in lUserShifts)
            {
                lRetValue.Add(new EmployeeShift(lUserS));
            }
            
            return lRetValue.AsQueryable<EmployeeShift>();
        }

        public void AddEmployeeShift(EmployeeShift pEmpShift)
        {
            
            ShiftDAO lShiftDAO = new ShiftDAO();
            EmployeeShiftUsersMap lUserShift = new EmployeeShiftUsersMap();

            // Only these three fields are copied into the new map object; all its other fields
            // stay at their defaults when the DAO saves it.
            lUserShift.ShiftID = pEmpShift.ShiftID;
            lUserShift.User_ID = pEmpShift.UserID;
            lUserShift.ParentID = pEmpShift.ParentID;

            lShiftDAO.SaveUserShifts(lUserShift);
        }

        public void DeleteEmployeeShift(EmployeeShift pEmpShift)
        {
            ShiftDAO lShiftDAO = new ShiftDAO();
            EmployeeShiftUsersMap lUserShift = new EmployeeShiftUsersMap();

            // The delete is keyed on the same three fields that AddEmployeeShift sets, so the DAO
            // receives an object of the same shape as one created there.
            lUserShift.ShiftID = pEmpShift.ShiftID;
            lUserShift.User_ID = pEmpShift.UserID;
            lUserShift.ParentID = pEmpShift.ParentID;

            lShiftDAO.DeleteUserShifts(lUserShift);
        }

    // ShiftReport Member

        public int ProcessShiftReportData(string pUserID,DateTime pFrom,DateTime pTo)
        {
            StoredProcDAO lDAO = new StoredProcDAO();

            // A null, empty or whitespace-only user ID builds the report for all users; any other
            // value builds it for that user alone. For example, "  " takes the all-users branch.
            if(String.IsNullOrWhiteSpace(pUserID)) 
                lDAO.run_SP_CreateMainShiftReportAllUsers(pFrom,pTo);
            else 
                lDAO.run_SP_CreateMainShiftReport(pUserID,pFrom,pTo);

            // Runs after whichever report procedure was chosen, and before the count is read.
            lDAO.run_SP_CopyLogsToShiftReportTable();

            int Count;

            ShiftDAO lShiftDAO = new ShiftDAO();
            ShiftRepCriteria lCriteria = new ShiftRepCriteria();

            // The user ID is passed to the count unchanged, so on the all-users path it stays null
            // or blank and the DAO decides how that filters.
            lCriteria.UserID = pUserID;
            lCriteria.FromDate = pFrom;
            lCriteria.ToDate = pTo;

            // The value returned is whatever getMainShiftReportCount gives for the same user and
            // range, read after both procedures have run.
            Count = lShiftDAO.getMainShiftReportCount(lCriteria);
            
            return Count;
            
        }// End of ProcessShiftReportData


        public IQueryable<EmpShiftReportMain> GetEmpShiftReportMain(string pUserID, DateTime pFrom, DateTime pTo)
        {
            IList<EmpShiftReportMain> lReport = null;
            ShiftDAO lShiftDAO = new ShiftDAO();
            ShiftRepCriteria lCriteria = new ShiftRepCriteria();

            lCriteria.UserID = pUserID;
            lCriteria.FromDate = pFrom;
            lCriteria.ToDate = pTo;
            
            // Uses the same user and date-range criteria that ProcessShiftReportData passes to its
            // count.
            lReport = lShiftDAO.getMainShiftReport(lCriteria);            
    
            return lReport.AsQueryable<EmpShiftReportMain>();
        }

        public void UpdateEmpShiftReportMain(EmpShiftReportMain shift)
        {
        }

    // EmpShiftReportLogsIN Member
        public IQueryable<EmpShiftReportLogsIN> GetEmpShiftReportLogsIN(string pUserID, DateTime pFrom, DateTime pTo)
        {
            IList<EmpShiftReportLogsIN> lLogsIN  = null;
            
            ShiftDAO lShiftDAO = new ShiftDAO();
            ShiftRepCriteria lCriteria = new ShiftRepCriteria();

            lCriteria.UserID = pUserID;
            lCriteria.FromDate = pFrom;
            lCriteria.ToDate = pTo;

            // As with the main report, the user ID and range reach the DAO unchanged, and the
            // OUT-log query below builds identical criteria.
            lLogsIN = lShiftDAO.getShiftLogsIN(lCriteria);

            return lLogsIN.AsQueryable<EmpShiftReportLogsIN>();
  
        }

        public void UpdateEmpShiftReportLogsIN(EmpShiftReportLogsIN LogsIN)
        {
        }

    // EmpShiftReportLogsOUT Member

        public IQueryable<EmpShiftReportLogsOUT> GetEmpShiftReportLogsOUT(string pUserID, DateTime pFrom, DateTime pTo)
        {

            IList<EmpShiftReportLogsOUT> lLogsOUT = null;
            
            ShiftDAO lShiftDAO = new ShiftDAO();
            ShiftRepCriteria lCriteria = new ShiftRepCriteria();

            lCriteria.UserID = pUserID;
            lCriteria.FromDate = pFrom;
            lCriteria.ToDate = pTo;

            lLogsOUT = lShiftDAO.getShiftLogsOUT(lCriteria);

            return lLogsOUT.AsQueryable<EmpShiftReportLogsOUT>();
        }

        public void UpdateEmpShiftReportLogsOUT(EmpShiftReportLogsOUT LogsOUT)
        {
        }

        /// <summary>
        /// Copies the scalar shift fields from source onto target, then aligns the target's time
        /// roundings with the source's. ShiftID is not copied, so the target keeps its own identity
        /// and the caller decides which row gets written.
        /// </summary>
        private void assginShiftValues(ref EmployeeShiftMap pResShift,ref EmployeeShiftMap pSourceShift)
        {

            pResShift.BreakAmount = pSourceShift.BreakAmount;
            pResShift.BreakEnable = pSourceShift.BreakEnable;
            pResShift.BreakEnd = pSourceShift.BreakEnd;
            pResShift.BreakStart = pSourceShift.BreakStart;
            pResShift.Enable_FRI = pSourceShift.Enable_FRI;
            pResShift.Enable_HOL = pSourceShift.Enable_HOL;
            pResShift.Enable_MON = pSourceShift.Enable_MON;
            pResShift.Enable_SAT = pSourceShift.Enable_SAT;
            pResShift.Enable_SAT =  pSourceShift.Enable_SAT;
            pResShift.Enable_SUN = pSourceShift.Enable_SUN;
            pResShift.Enable_THU = pSourceShift.Enable_THU;
            pResShift.Enable_TUE = pSourceShift.Enable_TUE;
            pResShift.Enable_WED = pSourceShift.Enable_WED;
            pResShift.Grace_End = pSourceShift.Grace_End;
            pResShift.Grace_Start = pSourceShift.Grace_Start;
            pResShift.ShiftDesc = pSourceShift.ShiftDesc;
            pResShift.ShiftEnd = pSourceShift.ShiftEnd;
            pResShift.ShiftName =  pSourceShift.ShiftName;
            pResShift.ShiftStart = pSourceShift.ShiftStart;

            // Roundings the source no longer has are removed (their rows are deleted with them).
            ISet<EmployeeShiftTimeRounding> sourceRoundings = pSourceShift.TimeRoundings;
            // Matches are copied to a list with ToList, so Remove does not change the set while it
            // is being enumerated. For example, if the target holds TimeRounding_IDs 1, 2 and 4
            // and the source holds 2, 4 and 7, only 1 is removed here.
            foreach(EmployeeShiftTimeRounding Tr in pResShift.TimeRoundings.Where(r => !sourceRoundings.Any(t => t.TimeRounding_ID == r.TimeRounding_ID)).ToList())
            {
                pResShift.TimeRoundings.Remove(Tr);
            }
            foreach(EmployeeShiftTimeRounding Tr in pSourceShift.TimeRoundings)
            {
                // Every source rounding is passed to addTimeRounding, including ones the target
                // already holds; in the example above, 2, 4 and 7 are all passed.
                pResShift.addTimeRounding(Tr);
            }

        }
    }

}
