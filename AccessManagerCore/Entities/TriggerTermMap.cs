using System.Collections.Generic;

namespace AccessManagerCore
{
    /// <summary>
    /// A trigger (function key or event) of a terminal: TriggerID is the trigger type number,
    /// TriggerStatus 1 enables it, Event 1 marks it as an event trigger. Its schedules give the
    /// 48 half-hour slots of each weekday.
    /// </summary>
    public class TriggerTermMap
    {
        public virtual int ID { get; set; }
        public virtual string TerminalID { get; set; }
        public virtual int TriggerID { get; set; }
        public virtual string TriggerName { get; set; }
        public virtual int TriggerStatus { get; set; }
        public virtual int Event { get; set; }
        public virtual ISet<TriggerTermScheduleMap> TriggerTermScheduleMap { get; set; } = new HashSet<TriggerTermScheduleMap>();

        public virtual void AddSchedule(TriggerTermScheduleMap pSchedule)
        {
            pSchedule.TriggerTermMap = this;
            TriggerTermScheduleMap.Add(pSchedule);
        }

        public virtual void RemoveAllSchedules()
        {
            TriggerTermScheduleMap.Clear();
        }
    }

    /// <summary>The schedule of a trigger on one weekday (a weekday name, or HOLIDAY).</summary>
    public class TriggerTermScheduleMap
    {
        public virtual int ID { get; set; }
        public virtual string WeekDay { get; set; }
        public virtual string TimePattern { get; set; }
        public virtual TriggerTermMap TriggerTermMap { get; set; }
    }
}
