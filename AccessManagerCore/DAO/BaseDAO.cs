using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;

namespace AccessManagerCore
{
    /// <summary>
    /// How RetrieveAll treats the session it reads with. Evict detaches the loaded objects, READ_ONLY
    /// loads them read-only; the other values read through the DAO's own session.
    /// </summary>
    public enum SessionAction
    {
        OpenSessionThenCloseSession,
        OpenAndCloseSession,
        GetSessionFactory,
        READ_ONLY,
        Evict,
        getTerminalCount
    }

    /// <summary>
    /// Common base of the DAO classes: one NHibernate session per DAO, opened on first use and
    /// closed by Dispose. Every write runs in its own transaction.
    /// </summary>
    public class BaseDAO : IDisposable
    {
        protected ISessionFactory m_factory;
        private ISession m_session;

        public BaseDAO() : this(nHibernateSession.Instance) { }

        public BaseDAO(nHibernateSession pSession) : this(pSession.SessionFactory) { }

        public BaseDAO(ISessionFactory pFactory)
        {
            m_factory = pFactory;
        }

        protected ISession Session
        {
            get
            {
                if (m_session == null || !m_session.IsOpen)
                    m_session = m_factory.OpenSession();
                return m_session;
            }
        }

        /// <summary>Runs pWork in a transaction of the DAO's session and commits it.</summary>
        protected void InTransaction(Action<ISession> pWork)
        {
            ISession s = Session;
            using (ITransaction tx = s.BeginTransaction())
            {
                try
                {
                    pWork(s);
                    tx.Commit();
                }
                catch
                {
                    if (tx.IsActive) tx.Rollback();
                    s.Clear();
                    throw;
                }
            }
        }

        public IList<T> RetrieveAll<T>(SessionAction pAction) where T : class
        {
            ICriteria crit = Session.CreateCriteria(typeof(T));
            if (pAction == SessionAction.READ_ONLY) crit.SetReadOnly(true);
            List<T> list = new List<T>(crit.List<T>());
            if (pAction == SessionAction.Evict)
                foreach (T item in list) Session.Evict(item);
            return list;
        }

        public IList<T> RetrieveEquals<T>(string pProperty, object pValue) where T : class
        {
            return new List<T>(Session.CreateCriteria(typeof(T)).Add(Restrictions.Eq(pProperty, pValue)).List<T>());
        }

        /// <summary>
        /// Makes pEntity part of s and returns the instance s holds for it: an object s already
        /// has stays as it is, a new one (no ID yet) is saved, a detached one is merged onto the
        /// stored row.
        /// </summary>
        protected object Attach(ISession s, object pEntity)
        {
            if (s.Contains(pEntity)) return pEntity;
            object id = m_factory.GetClassMetadata(NHibernateUtil.GetClass(pEntity)).GetIdentifier(pEntity);
            if (id == null || id.Equals(0) || id.Equals(0L) || id.Equals(""))
            {
                s.SaveOrUpdate(pEntity);
                return pEntity;
            }
            return s.Merge(pEntity);
        }

        public virtual void Save(object pEntity)
        {
            InTransaction(s => { s.Save(pEntity); });
        }

        public virtual void Update(object pEntity)
        {
            InTransaction(s => { Attach(s, pEntity); });
        }

        public virtual void SaveOrUpdate(object pEntity)
        {
            InTransaction(s => { Attach(s, pEntity); });
        }

        /// <summary>
        /// Rows that live in a collection of a parent (departments and groups of a user, schedules
        /// of a trigger). When the session holds them, their delete waits for the next write of
        /// the parent, so that the parent's collection can still be emptied first.
        /// </summary>
        private static readonly Type[] s_childTypes = { typeof(UserDeptMap), typeof(UserGroupMap), typeof(TriggerTermScheduleMap) };

        public virtual void Delete(object pEntity)
        {
            ISession session = Session;
            Type type = NHibernateUtil.GetClass(pEntity);
            if (Array.IndexOf(s_childTypes, type) < 0)
            {
                InTransaction(s => { s.Delete(Attach(s, pEntity)); });
            }
            else if (session.Contains(pEntity))
            {
                session.Delete(pEntity);
            }
            else
            {
                // A detached child: the stored row is taken out of its (stored) parent's collection
                // first, so that the parent's cascade does not save it again.
                InTransaction(s =>
                {
                    object stored = s.Get(type, m_factory.GetClassMetadata(type).GetIdentifier(pEntity));
                    if (stored == null) return;
                    RemoveFromParent(stored);
                    s.Delete(stored);
                });
            }
        }

        private static void RemoveFromParent(object pChild)
        {
            UserDeptMap dept = pChild as UserDeptMap;
            if (dept != null && dept.UserMap != null) dept.UserMap.UserDeptMap.Remove(dept);
            UserGroupMap grp = pChild as UserGroupMap;
            if (grp != null && grp.UserMap != null) grp.UserMap.UserGroupMap.Remove(grp);
            TriggerTermScheduleMap sched = pChild as TriggerTermScheduleMap;
            if (sched != null && sched.TriggerTermMap != null) sched.TriggerTermMap.TriggerTermScheduleMap.Remove(sched);
        }

        public void Delete<T>(T pEntity)
        {
            Delete((object)pEntity);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool pDisposing)
        {
            if (pDisposing && m_session != null)
            {
                if (m_session.IsOpen) m_session.Close();
                m_session = null;
            }
        }
    }
}
