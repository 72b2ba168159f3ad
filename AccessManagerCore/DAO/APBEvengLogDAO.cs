using System;
using System.Linq;
using NHibernate;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>The server's anti-passback decision on one terminal event.</summary>
    public class EventAPBResponse
    {
        public bool Authorise;
        public TRIGGERTYPE Event;
        public string Remark;
        public DateTime Timestamp;
        public string UserID;
    }

    /// <summary>
    /// Anti-passback decisions. Each user has one status row (EventAPBLogMap) with its mode and
    /// the last direction it was let through; a user without a row is let through and gets a row
    /// from the system defaults (APBConfigMap).
    /// </summary>
    public class APBEvengLogDAO : BaseDAO
    {
        public APBEvengLogDAO() : base() { }
        public APBEvengLogDAO(nHibernateSession pSession) : base(pSession) { }
        public APBEvengLogDAO(ISessionFactory pFactory) : base(pFactory) { }

        /// <summary>
        /// Decides on pLog (user, terminal, time and the direction IN or OUT it asks for) and
        /// stores the direction let through:
        /// Default lets everything through; AntiPassBack refuses the same direction twice in a
        /// row; AutoInOut lets through and answers the direction opposite to the last one; Lunch
        /// refuses the same direction twice only between Lunch_OUT and Lunch_IN (time of day);
        /// APB_Forgive_IN/OUT/All let the next IN/OUT/any event through once and then return to
        /// AntiPassBack. With ResetEnable the last direction is forgotten at ResetTime each day.
        /// </summary>
        public EventAPBResponse processAPBLog(EventAPBLogMap pLog)
        {
            EventAPBResponse resp = new EventAPBResponse();
            resp.UserID = pLog.User_ID;
            resp.Event = pLog.APB_EventID;
            resp.Timestamp = pLog.APB_Timestamp ?? DateTime.Now;
            DateTime now = resp.Timestamp;

            InTransaction(s =>
            {
                EventAPBLogMap status = s.Query<EventAPBLogMap>().FirstOrDefault(a => a.User_ID == pLog.User_ID);
                if (status == null)
                {
                    UserMap user = s.Query<UserMap>().FirstOrDefault(u => u.UserID == pLog.User_ID);
                    if (user == null)
                    {
                        resp.Authorise = true;
                        resp.Remark = "Unknown user";
                        return;
                    }
                    status = new EventAPBLogMap();
                    status.User_ID = user.UserID;
                    status.APB_EventID = TRIGGERTYPE.AntiPASSBack;
                    APBConfigMap conf = s.Query<APBConfigMap>().FirstOrDefault();
                    if (conf != null)
                    {
                        status.APB_Type = conf.APB_Type;
                        status.Lunch_IN = conf.APB_LunchIN;
                        status.Lunch_OUT = conf.APB_LunchOUT;
                        status.ResetEnable = conf.APB_AutoResetEnable;
                        status.ResetTime = conf.APB_AutoResetTime;
                    }
                    user.User_APB_Status = status;
                    s.Save(status);
                }

                TRIGGERTYPE last = status.APB_EventID;
                if (status.ResetEnable && status.ResetTime.HasValue && status.APB_Timestamp.HasValue)
                {
                    DateTime reset = now.Date + status.ResetTime.Value.TimeOfDay;
                    if (reset > now) reset = reset.AddDays(-1);
                    if (status.APB_Timestamp.Value < reset) last = TRIGGERTYPE.AntiPASSBack;
                }
                bool known = last == TRIGGERTYPE.IN || last == TRIGGERTYPE.OUT;
                TRIGGERTYPE asked = pLog.APB_EventID;

                switch (status.APB_Type)
                {
                    case APBTYPE.AntiPassBack:
                        resp.Authorise = !known || asked != last;
                        break;
                    case APBTYPE.AutoInOut:
                        asked = last == TRIGGERTYPE.IN ? TRIGGERTYPE.OUT : TRIGGERTYPE.IN;
                        resp.Authorise = true;
                        break;
                    case APBTYPE.Lunch:
                        bool inLunch = status.Lunch_OUT.HasValue && status.Lunch_IN.HasValue
                            && now.TimeOfDay >= status.Lunch_OUT.Value.TimeOfDay && now.TimeOfDay <= status.Lunch_IN.Value.TimeOfDay;
                        resp.Authorise = !inLunch || !known || asked != last;
                        break;
                    case APBTYPE.APB_Forgive_IN:
                    case APBTYPE.APB_Forgive_OUT:
                    case APBTYPE.APB_Forgive_All:
                        bool forgiven = status.APB_Type == APBTYPE.APB_Forgive_All
                            || (status.APB_Type == APBTYPE.APB_Forgive_IN && asked == TRIGGERTYPE.IN)
                            || (status.APB_Type == APBTYPE.APB_Forgive_OUT && asked == TRIGGERTYPE.OUT);
                        resp.Authorise = forgiven || !known || asked != last;
                        if (forgiven) status.APB_Type = APBTYPE.AntiPassBack;
                        break;
                    default:
                        resp.Authorise = true;
                        break;
                }

                resp.Event = asked;
                if (resp.Authorise)
                {
                    status.APB_EventID = asked;
                    status.APB_TerminalSN = pLog.APB_TerminalSN;
                    status.APB_Timestamp = now;
                    resp.Remark = status.APB_Type.ToString();
                }
                else
                {
                    resp.Remark = "Anti-passback: already " + last.ToString();
                }
            });
            return resp;
        }
    }
}
