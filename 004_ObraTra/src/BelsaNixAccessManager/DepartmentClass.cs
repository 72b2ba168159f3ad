using System;
using System.Collections.Generic;
using AccessManagerCore;
using ObraTra.Account;

namespace ObraTra.BelsaNixAccessManager
{
    /// <summary>
    /// Static wrappers over DepartmentDAO for the department lists and the department page (its
    /// object data source selects, updates and deletes through here). Errors are reported through
    /// AccessError and never thrown, and each method opens and disposes its own DAO.
    /// </summary>
    public class DepartmentClass
    {
        /// <summary>
        /// All departments sorted on the named property, descending when pSortDirection is "desc".
        /// On failure the list is empty, never null.
        /// </summary>
        public static List<DepartmentMap> GetAllDepartment(string pSortExpression, string pSortDirection, AccessError pError)
        {
            DepartmentDAO deptDAO = null;
            List<DepartmentMap> lstDept = new List<DepartmentMap>();
            try
            {
                deptDAO = new DepartmentDAO(nHibernateSession.Instance);
                lstDept.AddRange(deptDAO.getDepartments());

                if (!String.IsNullOrEmpty(pSortExpression))
                {
                    lstDept.Sort(new GenericComparer<DepartmentMap>(pSortExpression));
                }
                if (pSortDirection != null && pSortDirection.ToLower() == "desc")
                {
                    lstDept.Reverse();
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllDepartment exception: " + ex.Message);
                }
            }
            finally
            {
                if (deptDAO != null) deptDAO.Dispose();
            }

            return lstDept;
        }

        /// <summary>
        /// The department with this ID, or null when there is none or the lookup fails.
        /// </summary>
        public static DepartmentMap GetDepartment(int pDepartmentID, AccessError pError)
        {
            DepartmentDAO deptDAO = null;
            try
            {
                deptDAO = new DepartmentDAO(nHibernateSession.Instance);
                return deptDAO.getDepartment(pDepartmentID);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetDepartment exception: " + ex.Message);
                }
                return null;
            }
            finally
            {
                if (deptDAO != null) deptDAO.Dispose();
            }
        }

        /// <summary>
        /// Adds a department under the next free ID. A name that is already taken is refused.
        /// </summary>
        public static void AddDepartment(string pDepartmentName, string pDescription, AccessError pError)
        {
            DepartmentDAO deptDAO = null;
            try
            {
                deptDAO = new DepartmentDAO(nHibernateSession.Instance);
                if (deptDAO.IsDeptNameExist(pDepartmentName))
                {
                    pError.SetErrorMessage("Department name [" + pDepartmentName + "] already exist in the database");
                    return;
                }

                DepartmentMap deptMap = new DepartmentMap();
                deptMap.DepartmentID = deptDAO.GenerateID();
                deptMap.DepartmentName = pDepartmentName;
                deptMap.DepartmentDesc = pDescription;
                deptDAO.Save(deptMap, "");
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("AddDepartment exception: " + ex.Message);
                }
            }
            finally
            {
                if (deptDAO != null) deptDAO.Dispose();
            }
        }

        /// <summary>
        /// Renames and redescribes a department. A name taken by another department is refused.
        /// </summary>
        public static void UpdateDepartment(int pDepartmentID, string pDepartmentName, string pDescription, AccessError pError)
        {
            DepartmentDAO deptDAO = null;
            try
            {
                deptDAO = new DepartmentDAO(nHibernateSession.Instance);
                DepartmentMap sameName = deptDAO.getDepartment(pDepartmentName);
                if (sameName != null && sameName.DepartmentID != pDepartmentID)
                {
                    pError.SetErrorMessage("Department name [" + pDepartmentName + "] already exist in the database");
                    return;
                }

                DepartmentMap deptMap = deptDAO.getDepartment(pDepartmentID);
                if (deptMap == null)
                {
                    pError.SetErrorMessage("Department [" + pDepartmentID + "] does not exist");
                    return;
                }
                deptMap.DepartmentName = pDepartmentName;
                deptMap.DepartmentDesc = pDescription;
                deptDAO.Update(deptMap, "");
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateDepartment exception: " + ex.Message);
                }
            }
            finally
            {
                if (deptDAO != null) deptDAO.Dispose();
            }
        }

        public static void DeleteDepartment(int pDepartmentID, AccessError pError)
        {
            DepartmentDAO deptDAO = null;
            try
            {
                deptDAO = new DepartmentDAO(nHibernateSession.Instance);
                DepartmentMap deptMap = deptDAO.getDepartment(pDepartmentID);
                if (deptMap == null)
                {
                    pError.SetErrorMessage("Department [" + pDepartmentID + "] does not exist");
                    return;
                }
                deptDAO.Delete(deptMap, "");
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteDepartment exception: " + ex.Message);
                }
            }
            finally
            {
                if (deptDAO != null) deptDAO.Dispose();
            }
        }

        /// <summary>
        /// True when users still belong to the department, so that it must not be deleted.
        /// </summary>
        public static bool IsDepartmentAttached(int pDepartmentID, AccessError pError)
        {
            return UserClass.GetUserCountByDept(pDepartmentID, pError) > 0;
        }
    }
}
