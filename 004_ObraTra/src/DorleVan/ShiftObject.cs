/*
 * Holds one shift's settings as plain mutable properties: an ID and a name, start and end DateTime
 * values, one flag for each weekday plus a holiday flag, and two integer grace values. Nothing
 * here is validated or derived, and each property stores exactly what it is given.
 */
using System;
using System.Security.Principal;

using NHibernate;
using AccessManagerCore;
using AccessManagerCore.ScheduleManagement;
using ObraTra.Account;
using ObraTra.BelsaNixAccessManager;

namespace ObraTra.DorleVan
{
    public class ShiftObject
    {
        #region "Variables"
        int _shiftID;
        string _shiftName = "";
        /// <summary>
        /// Both times start at DateTime.MinValue, so an instance whose times were never assigned
        /// can be recognised by comparing against that value.
        /// </summary>
        DateTime _startDateTime = DateTime.MinValue;
        DateTime _endDateTime = DateTime.MinValue;
        /// <summary>
        /// Every day flag starts false, so a new instance is marked for no day until the flags are
        /// set.
        /// </summary>
        bool _monday;
        bool _tuesday;
        bool _wednesday;
        bool _thursday;
        bool _friday;
        bool _saturday;
        bool _sunday;
        bool _holiday;
        /// <summary>
        /// Grace values start at 0, and the class stores whatever is assigned with no range
        /// applied.
        /// </summary>
        int _startGrace;
        int _endGrace;
        #endregion

        /// <summary>
        /// Leaves every field at its default: ID 0, an empty name, both times at DateTime.MinValue,
        /// all flags false and both grace values 0.
        /// </summary>
        public ShiftObject()
        {
        }

        public int ShiftID
        {
            get { return _shiftID; }
            set { _shiftID = value; }
        }

        public string ShiftName
        {
            get { return _shiftName; }
            set { _shiftName = value; }
        }

        public DateTime StartDateTime
        {
            get { return _startDateTime; }
            set { _startDateTime = value; }
        }

        public DateTime EndDateTime
        {
            get { return _endDateTime; }
            set { _endDateTime = value; }
        }

        public bool Monday
        {
            get { return _monday; }
            set { _monday = value; }
        }

        public bool Tuesday
        {
            get { return _tuesday; }
            set { _tuesday = value; }
        }

        public bool Wednesday
        {
            get { return _wednesday; }
            set { _wednesday = value; }
        }

        public bool Thursday
        {
            get { return _thursday; }
            set { _thursday = value; }
        }

        public bool Friday
        {
            get { return _friday; }
            set { _friday = value; }
        }

        public bool Saturday
        {
            get { return _saturday; }
            set { _saturday = value; }
        }

        public bool Sunday
        {
            get { return _sunday; }
            set { _sunday = value; }
        }

        public bool Holiday
        {
            get { return _holiday; }
            set { _holiday = value; }
        }

        public int StartGrace
        {
            get { return _startGrace; }
            set { _startGrace = value; }
        }

        public int EndGrace
        {
            get { return _endGrace; }
            set { _endGrace = value; }
        }
    }
}
