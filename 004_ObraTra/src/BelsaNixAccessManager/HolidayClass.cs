/*
 * Stores, deletes and lists holiday records through a HolidayDAO opened on the shared
 * nHibernateSession instance. Each method reports failure by setting a message on the passed
 * AccessError rather than throwing, and disposes its DAO in a finally block whether or not the
 * work succeeded. AddHoliday splits the date into day, month and year fields and refuses a date
 * already stored. GetAllHolidays can sort by a named property and can reverse the order for a
 * descending listing.
 */
using System;
using ObraTra.Account;
using System.Data.SqlClient;
using System.Collections.Generic;
using AccessManagerCore;
using ObraTra.BelsaNixAccessManager;



namespace ObraTra.BelsaNixAccessManager
{


    public class HolidayClass
    {
       public static void AddHoliday(DateTime pHoliday, string pDescription, AccessError pError)
       {
         // The 50-character limit is checked before any DAO is created, so a description that is
         // too long returns with only the error message set.
         if(pDescription.Length > 50)
         {
                pError.SetErrorMessage("Description cannot be more than 50 characters");
                return;
         }
                 
         nHibernateSession session = nHibernateSession.Instance;
         HolidayDAO  objDAO = new HolidayDAO(session);
 	
         try
         {
	
           // The ID is generated before the existence check, so a rejected duplicate date still
           // costs one call to GenerateID.
           int HolidayId = objDAO.GenerateID();
	
           int day  = pHoliday.Day;
	       int mon = pHoliday.Month;
	       int year = pHoliday.Year;

           // Only day, month and year are compared, so the time part of pHoliday plays no role.
           // For 2024-03-05 the message reads "Holiday [2024-3-5] already exist...", because the
           // parts are joined as unpadded integers.
           if(objDAO.IsHolidayExist( day, mon, year))
           {
                  pError.SetErrorMessage("Holiday [" + year + "-" + mon + "-" + day + "] already exist in the database");
                  return;
           }

	     
           HolidayMap HolidayObj = new HolidayMap();
           HolidayObj.holidayID = HolidayId;
         
           HolidayObj.day = day;
           HolidayObj.mon = mon;
           HolidayObj.year = year;
	     
           HolidayObj.descriptions = pDescription;

           objDAO.Save(HolidayObj, ""); 
     }
	
	
	 catch(Exception e)
	 {
	    if( pError != null )
        {
	        pError.SetErrorMessage("AddHoliday exception: " + e.Message);
        }
	 }
	 finally
	 {
	    objDAO.Dispose();
        }
    }
        //Delete This record
       public static void DeleteHoliday(int pHolidayID, AccessError pError)
       {
                 
         nHibernateSession session = nHibernateSession.Instance;
         HolidayDAO  objDAO = new HolidayDAO(session);
 	
         try
         {
	       
           // The record to delete is described only by its ID. The other fields of the map keep
           // their default values.
           HolidayMap HolidayObj = new HolidayMap();
           HolidayObj.holidayID = pHolidayID;
           objDAO.Delete(HolidayObj, "");
         }
	
	
	 catch(Exception e)
	 {
	    if( pError != null )
	    {
	        pError.SetErrorMessage("DeleteHoliday exception: " + e.Message);
            }
	 }
	 finally
	 {
	    objDAO.Dispose();
           }
    }
	
 
         //Get list of Holiday
         public static List<HolidayMap> GetAllHolidays(string pSortExpression, string pSortDirection, AccessError pError)
         {
             // Declared outside the try so that the finally block disposes it only when
             // construction succeeded.
             HolidayDAO HolidayDAO = null;
             nHibernateSession session = nHibernateSession.Instance;
             List<HolidayMap> HolidayList = new List<HolidayMap>();

                 try
             {
	                     HolidayDAO = new HolidayDAO(session);
                         IList<HolidayMap> lList = new List<HolidayMap>();
                         lList = HolidayDAO.RetrieveAll<HolidayMap>(SessionAction.READ_ONLY);
                         // The cast needs RetrieveAll to return a List. Any other IList type
                         // throws here, and the method then returns the empty list created above.
                         HolidayList = (List<HolidayMap>)lList;

                     // Sorting needs both arguments, and the comparer orders by the property named
                     // in pSortExpression. A "desc" direction, in any letter case, then reverses
                     // the result. If the direction is "desc" but there is no expression, the
                     // unsorted list is simply reversed.
                     if (pSortExpression != null && pSortDirection != null )
                     {
                     HolidayList.Sort( new GenericComparer<HolidayMap>(pSortExpression) );
                     }
             
                     if(pSortDirection != null && pSortDirection.ToLower() == "desc")
                     {
                       HolidayList.Reverse();
                     }
    

               }
              
              catch(Exception e)
              {
               if(pError != null)
               {
                 pError.SetErrorMessage("GetAllHolidays exception: " + e.Message);
               }
             }
             finally
             {
                 if (HolidayDAO != null)
                  HolidayDAO.Dispose();
                }	
                 	
                    // A list is returned even on failure. It is empty if retrieval failed, or it
                    // is the retrieved but unsorted list if the sort failed.
                    return HolidayList;
           }
	
       };
}
