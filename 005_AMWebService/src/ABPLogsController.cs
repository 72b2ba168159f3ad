/*
 * Handles an anti-passback event for the web service: the incoming log is copied into a core map,
 * checked and stored by the event-log DAO, and the DAO's verdict is copied back into a web-service
 * response.
 */
using AccessManagerCore;

namespace AMWebService
{
    public class ABPLogsController : BaseController
    {
        private static readonly log4net.ILog Log =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private APBEvengLogDAO m_APBlog;

        #region Disposal
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_APBlog.Dispose();
            }
        }
        #endregion Disposal
        public ABPLogsController(nHibernateSession nSession)
        {

            m_APBlog = new APBEvengLogDAO(nSession.SessionFactory);


        }

        /// <summary>
        /// method to process an apb entry and return the response.
        /// </summary>
        /// <param name="pAPBLog"></param>
        /// <returns></returns>
        public ApbEventResponse processABPEntry(ApbEventLog pAPBLog)
        {
            ApbEventResponse apbResponseLog = new ApbEventResponse();
            EventAPBLogMap apbLog = new EventAPBLogMap();
            // The trigger moves between the two enum types by name, so each name in the
            // web-service enum must also exist in TRIGGERTYPE or Enum.Parse throws
            // ArgumentException.
            apbLog.APB_EventID = (TRIGGERTYPE)System.Enum.Parse(typeof(TRIGGERTYPE), pAPBLog.eventTrigger.ToString());
            apbLog.APB_TerminalSN = pAPBLog.terminalSN;
            apbLog.APB_Timestamp = pAPBLog.timestamp;
            apbLog.User_ID = pAPBLog.userID;
            EventAPBResponse eventAPBResponse = m_APBlog.processAPBLog(apbLog);
            apbResponseLog.Authorise = eventAPBResponse.Authorise;
            // The same name-based mapping runs in reverse: the event the DAO returns must have a
            // matching name in triggerType.
            apbResponseLog.eventTrigger = (triggerType)System.Enum.Parse(typeof(triggerType), eventAPBResponse.Event.ToString());
            apbResponseLog.remark = eventAPBResponse.Remark;
            apbResponseLog.timestamp = eventAPBResponse.Timestamp;
            apbResponseLog.userID = eventAPBResponse.UserID;
            return apbResponseLog;
        }
    }
}
