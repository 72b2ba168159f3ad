/*
 * Holds one time-rounding rule as plain mutable properties: an ID, a disabled flag, a from and a
 * to DateTime, and three integers named MidPoint, RoundType and Amount. No code here interprets or
 * checks these values; they are stored exactly as assigned.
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
    public class ShiftTimeRoundObject
    {
        #region "Variables"
        int _roundID;
        /// <summary>
        /// Both range ends start at DateTime.MinValue, while the integers start at 0 and Disabled
        /// at false until they are set.
        /// </summary>
        DateTime _fromDateTime = DateTime.MinValue;
        DateTime _toDateTime = DateTime.MinValue;
        int _midPoint;
        int _roundType;
        int _amount;
        bool _disabled;
        #endregion
       
        #region "Constructors"
        public ShiftTimeRoundObject()
        {
        }
        #endregion

        public int RoundID
        {
            get { return _roundID; }
            set { _roundID = value; }
        }

        public bool Disabled
        {
            get { return _disabled; }
            set { _disabled = value; }
        }

        public DateTime FromDateTime
        {
            get { return _fromDateTime; }
            set { _fromDateTime = value; }
        }

        public DateTime ToDateTime
        {
            get { return _toDateTime; }
            set { _toDateTime = value; }
        }

        public int MidPoint
        {
            get { return _midPoint; }
            set { _midPoint = value; }
        }

        public int RoundType
        {
            get { return _roundType; }
            set { _roundType = value; }
        }

        public int Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
    }
}
