/*
 * Reads, adds and changes a user's culture setting through a LocaleDAO built on the shared
 * nHibernateSession instance, keyed by login user and password. Each method catches exceptions
 * from the DAO work, records them on the optional AccessError instead of throwing, and disposes
 * the DAO afterwards. The read methods pass the session itself to the DAO, while Save and Update
 * pass its SessionFactory. Update reads the current LocaleMap through GetLocaleSetting, changes
 * only its Culture and writes it back.
 */
using AccessManagerCore;
using System;
using Oracle.DataAccess.Client;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Cryptography;

namespace ObraTra.Account
{
    public class LocaleClass
    {
        /// <summary>
        /// retrieve language culture setting
        /// </summary>
        /// <returns>language culture setting</returns>
        public static LocaleMap GetLocaleSetting(string pLoginUser, string pPassword, AccessError pError)
        {
            LocaleDAO locale = null;
            nHibernateSession uow = null;
            // Starts as an empty LocaleMap, so callers get this object back when the lookup
            // throws.
            LocaleMap ret = new LocaleMap();

            try
            {
                uow = nHibernateSession.Instance;
                locale = new LocaleDAO(uow);
                ret = locale.getLocaleSetting(pLoginUser, pPassword);
            }
            catch (Exception err)
            {
                // pError may be null, and then the exception is dropped and the default result is
                // returned.
                if (pError != null)
                    pError.SetErrorMessage("GetLocaleSetting exception: " + err.Message);
            }
            finally
            {
                // locale is still null if getting the session or building the DAO threw, hence the
                // check before disposing.
                if (locale != null)
                    locale.Dispose();
            }

            return ret;
        }

        /// <summary>
        /// retrieve language culture setting
        /// </summary>
        /// <param name="pError"></param>
        /// <returns>language culture setting</returns>
        public static string GetLocale(string pLoginUser, string pPassword, AccessError pError)
        {
            LocaleDAO localeDao = null;
            nHibernateSession hbmSession = null;
            // Callers receive this empty string when the lookup throws.
            string ret = string.Empty;

            try
            {
                hbmSession = nHibernateSession.Instance;
                localeDao = new LocaleDAO(hbmSession);
                ret = localeDao.getLocale(pLoginUser, pPassword);
            }
            catch (Exception err)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetLocale exception: " + err.Message);
            }
            finally
            {
                if (localeDao != null)
                    localeDao.Dispose();
            }

            return ret;
        }

        /// <summary>
        /// add locale 
        /// </summary>
        public static void Save(string pLoginUser, string pPassword, string pLang, AccessError pError)
        {
            nHibernateSession hbmSession = nHibernateSession.Instance;
            // The DAO is built outside the try block, so an exception here reaches the caller
            // instead of being recorded in pError.
            LocaleDAO localeDao = new LocaleDAO(hbmSession.SessionFactory);

            try
            {
                LocaleMap loc = new LocaleMap();
                loc.LoginUser = pLoginUser;
                loc.Password = pPassword;
                loc.Culture = pLang;
                localeDao.Save(loc);
            }
            catch (Exception err)
            {
                if (pError != null)
                    pError.SetErrorMessage("AddLocale exception: " + err.Message);
            }
            finally
            {
                localeDao.Dispose();
            }
        }

        /// <summary>
        /// update locale 
        /// </summary>
        public static void Update(string pLoginUser, string pPassword, string pLang, AccessError pError)
        {
            //do not use using(uow), causing NHibernate reconnect
            //to ensure NH cache same db connection
            nHibernateSession hbmSession = nHibernateSession.Instance;
            // As in Save, building the DAO is outside the try block, so a failure here is not
            // recorded in pError.
            LocaleDAO localeDao = new LocaleDAO(hbmSession.SessionFactory);

            try
            {
                // If this read fails, GetLocaleSetting records its own message in pError and
                // returns a new LocaleMap. The update then runs on that object with only Culture
                // set.
                LocaleMap loc = GetLocaleSetting(pLoginUser, pPassword, pError);
                loc.Culture = pLang;
                localeDao.Update(loc);
            }
            catch (Exception err)
            {
                if (pError != null)
                    pError.SetErrorMessage("Update exception: " + err.Message);
            }
            finally
            {
                localeDao.Dispose();
            }
        }
    }
}
