/*
 * Carries one access event to the client. It records who acted, when in both UTC and
 * terminal-local time, at which terminal, the event code and a remark. It also carries the user's
 * stored photo and the camera capture. Text fields start as "--", so data that is never supplied
 * shows as a dash rather than null. An instance can be filled property by property, as the domain
 * service's event log query does, or copied from an EventLogsMap by the second constructor.
 */
using AccessManagerCore;
using System;
using System.ComponentModel.DataAnnotations;
namespace AccessManager_SL_Apps.Web.Models
{
    public class EventLog
    {
        private int _ID;
        private string _UserID;
        /// <summary>
        /// Every text field except UserID starts as "--". A source that lacks user or terminal data
        /// leaves these defaults in place.
        /// </summary>
        private string _FullName = "--";
        private string _FirstName = "--";
        private string _LastName = "--";
        private string _OtherName = "--";
        private DateTime _TimestampUTC;
        private DateTime _TimestampLocal;
        private string _Event = "--";
        private string _Timezone = "--";
        private string _TerminalID = "--";
        private string _TerminalName = "--";
        private string _Remark = "--";
        private byte[] _PhotoUser;
        private byte[] _PhotoCamera;
        private string _AccessMethod = "--";

        [Key]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public string UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        public string FullName
        {
            get { return _FullName; }
            set { _FullName = value; }
        }

        public string FirstName
        {
            get { return _FirstName; }
            set { _FirstName = value; }
        }

        public string OtherName
        {
            get { return _OtherName; }
            set { _OtherName = value; }
        }

        public string LastName
        {
            get { return _LastName; }
            set { _LastName = value; }
        }

        public DateTime TimestampUTC
        {
            get { return _TimestampUTC; }
            set { _TimestampUTC = value; }
        }

        public DateTime TimestampLocal
        {
            get { return _TimestampLocal; }
            set { _TimestampLocal = value; }
        }

        public string Event
        {
            get { return _Event; }
            set { _Event = value; }
        }

        public string Timezone
        {
            get { return _Timezone; }
            set { _Timezone = value; }
        }

        public string TerminalID
        {
            get { return _TerminalID; }
            set { _TerminalID = value; }
        }

        public string TerminalName
        {
            get { return _TerminalName; }
            set { _TerminalName = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        public byte[] PhotoUser
        {
            get { return _PhotoUser; }
            set { _PhotoUser = value; }
        }

        public byte[] PhotoCamera
        {
            get { return _PhotoCamera; }
            set { _PhotoCamera = value; }
        }

        public EventLog() { }
        /// <summary>
        /// Copies the log's own fields and builds the full name and user photo from pLog.UserMap,
        /// so pLog.UserMap must be non-null. FirstName, LastName, OtherName, TerminalName and
        /// Timezone are not set here and stay "--".
        /// </summary>
        public EventLog(EventLogsMap pLog)
        {
            _ID = pLog.ID;
            _UserID = pLog.UserID;
            _TimestampUTC = pLog.TimeStamps;
            _TimestampLocal = pLog.LocalTimeStamps;
            _Event = pLog.EventID;
            _TerminalID = pLog.TerminalSN;
            _PhotoCamera = pLog.Photo;
            _Remark = pLog.Remarks;
            _AccessMethod = pLog.AccessMethod;
            // Joins first and last name with a space and trims the result. For example, first name
            // "Ana" with an empty last name gives "Ana " and then "Ana".
            _FullName = string.Format("{0} {1}",
                    pLog.UserMap.FirstName, pLog.UserMap.LastName).Trim();
            _PhotoUser = pLog.UserMap.UserPhoto;
        }
    }
}
