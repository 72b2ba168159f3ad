/*
 * Adds, deletes, updates and lists departments through a DepartmentDAO built from the session
 * passed to the constructor. Each change method reports problems by writing a message and an
 * InfoType into the caller's DeptUpdateStatus: WARNING for a missing or duplicate department, and
 * ERROR with the full exception text when the DAO throws. On success the status is left as it was,
 * except that UpdateDepartment sets deptID. GetDepartments converts stored DepartmentMap records
 * into Department objects through AssignDepartment, and AddDepartment goes the other way through
 * AssignDepartmentMap.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;
using AccessManagerCore;
using log4net;
using log4net.Config;
using AccessManagerWebAPI;

namespace AccessManagerWebAPI.controller
{
    public class DepartmentController
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private DepartmentDAO m_dept;

        public DepartmentController(nHibernateSession nSession)
	    {
            m_dept = new DepartmentDAO(nSession);
	    }

        public void AddDepartment(Department dept, ref DeptUpdateStatus dStatus)
        {
            DepartmentMap deptMap = null;

            // Duplicates are detected by name only. This lookup runs outside the try, so an
            // exception from it reaches the caller.
            deptMap = m_dept.getDepartment(dept.departmentName);
            if (deptMap != null)
            {
                dStatus.StatusMSG = "Department name already exists,Cannot add Duplicate Department ";
                dStatus.StatusType = InfoType.WARNING;
                return;
            }

            deptMap = new DepartmentMap();
            deptMap = AssignDepartmentMap(dept);
            int deptid = deptMap.DepartmentID;
            try
            {
                m_dept.Save(deptMap, "");
            }
            catch (Exception ex)
            {
                dStatus.StatusMSG = ex.ToString();
                dStatus.StatusType = InfoType.ERROR;
            } 
        }

        /// <summary>
        /// Deleting a missing id gives a WARNING rather than an exception.
        /// </summary>
        public void DeleteDepartment(int dept_id, ref DeptUpdateStatus dStatus)
        {
            try
            {
                DepartmentMap deptMap = m_dept.getDepartment(dept_id);
                if (deptMap != null)
                {
                    m_dept.Delete(deptMap, "");
                }
                else
                {
                    dStatus.StatusMSG = "Department does not exist";
                    dStatus.StatusType = InfoType.WARNING;
                }
            }
            catch (Exception ex)
            {
                dStatus.StatusMSG = ex.ToString();
                dStatus.StatusType = InfoType.ERROR;
            }


        }

        public void UpdateDepartment(int departmentID, Department department, ref DeptUpdateStatus dstatus)
        {
            DepartmentMap deptMap = null;
            try
            {
                deptMap = m_dept.getDepartment(departmentID);
                if (deptMap != null)
                {
                    // Only name and description are copied, and the stored DepartmentID is left
                    // unchanged.
                    deptMap.DepartmentName = department.departmentName;
                    deptMap.DepartmentDesc = department.departmentDescription;
                    m_dept.Update(deptMap, "");
                    // deptID is taken from the body's departmentID, not from the departmentID
                    // argument that chose the row; for example, argument 5 with a body id of 0
                    // reports 0.
                    dstatus.deptID = department.departmentID;
                }
                else
                {
                    dstatus.StatusMSG = "Department does not exist";
                    dstatus.StatusType = InfoType.WARNING;
                }
            }
            catch (Exception ex)
            {
                dstatus.StatusMSG = ex.ToString();
                dstatus.StatusType = InfoType.ERROR;
            } 
        }

       public Department[] GetDepartments(getDepartmentCriteria getDeptCriteria)
       {
           Department[] depts = null;
           IList<DepartmentMap> deptList = new List<DepartmentMap>();
           DepartmentMap found = null;
           if (getDeptCriteria == null)
               deptList = m_dept.getDepartments();
           else
           {
               // With no criteria, or with neither flag set, every department is returned.
               if (!getDeptCriteria.departmentIDSpecified && !getDeptCriteria.departmentNameSpecified)
                   deptList = m_dept.getDepartments();
               else
               {
                   // The id flag wins: when both flags are set, departmentName is ignored.
                   if (getDeptCriteria.departmentIDSpecified)
                       found = m_dept.getDepartment(getDeptCriteria.departmentID);
                   else if (getDeptCriteria.departmentNameSpecified && getDeptCriteria.departmentName.Length >= 0)
                       found = m_dept.getDepartment(getDeptCriteria.departmentName);
                   if (found != null)
                       deptList.Add(found);
                }
           }
         
           // The array is sized from the list, so a lookup that finds nothing returns an empty
           // array rather than null.
           depts = new Department[deptList.Count];
           int i = 0;
           foreach (DepartmentMap dept in deptList)
           {
               depts[i] = AssignDepartment(dept);
               Log.Info(string.Format(" dept: {0}",depts[i].departmentName));
               i++;
           }
           return depts;
       }

       private Department AssignDepartment(DepartmentMap deptMap)
       {
           Department dep = new Department();
           dep.departmentID = deptMap.DepartmentID;
           dep.departmentName = deptMap.DepartmentName;
           dep.departmentDescription = deptMap.DepartmentDesc;
           return dep;
       }

       private DepartmentMap AssignDepartmentMap(Department dpt)
       {
           DepartmentMap deptMap = new DepartmentMap();
           // A value of -1 asks the DAO to generate a new id; any other value, including 0, is
           // used as given.
           if (dpt.departmentID == -1)
               deptMap.DepartmentID = m_dept.GenerateID();
           else
               deptMap.DepartmentID = dpt.departmentID;

           deptMap.DepartmentName = dpt.departmentName;
           deptMap.DepartmentDesc = dpt.departmentDescription;
           return deptMap;
       }
   }
}
