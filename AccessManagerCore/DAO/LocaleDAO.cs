using System;
using System.Linq;
using NHibernate;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>The language chosen by each login (LocaleMap rows).</summary>
    public class LocaleDAO : BaseDAO
    {
        public LocaleDAO() : base() { }
        public LocaleDAO(nHibernateSession pSession) : base(pSession) { }
        public LocaleDAO(ISessionFactory pFactory) : base(pFactory) { }

        /// <summary>The locale row of the login, or null.</summary>
        public LocaleMap getLocaleSetting(string pLoginUser, string pPassword)
        {
            return Session.Query<LocaleMap>().FirstOrDefault(l => l.LoginUser == pLoginUser && l.Password == pPassword);
        }

        /// <summary>The culture name of the login, or null when it has none.</summary>
        public string getLocale(string pLoginUser, string pPassword)
        {
            LocaleMap loc = getLocaleSetting(pLoginUser, pPassword);
            return loc == null ? null : loc.Culture;
        }
    }
}
