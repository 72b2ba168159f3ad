using System;

namespace ObraTra.DorleVan
{
    /// <summary>
    /// Holds the break of a shift: its start and end times and its length in minutes. Dates
    /// default to DateTime.MinValue until set.
    /// </summary>
    public class ShiftBreakObject
    {
        DateTime _startDateTime = DateTime.MinValue;
        DateTime _endDateTime = DateTime.MinValue;
        int _breakLength;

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

        public int BreakLength
        {
            get { return _breakLength; }
            set { _breakLength = value; }
        }
    }
}
