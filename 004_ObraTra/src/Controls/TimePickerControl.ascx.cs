/*
 * Lets a user pick a time of day from two drop-down lists, one for hours and one for minutes,
 * filled at the configured steps. On the first load the lists are filled and set to
 * DefaultDisplayTime; later postbacks keep the posted selections. getTime turns the selection back
 * into a DateTime on a fixed date, so only its hour and minute carry meaning.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ObraTra.Controls
{
    public class TimePickerControl : UserControl
    {
        protected Panel TimePicker;
        protected DropDownList ddlHour;
        protected DropDownList ddlMin;

        private int _IntervalMinutes = 1;
        private int _IntervalHours = 1;
        private DateTime _DefaultDisplayTime = new DateTime(2010, 1, 1, 0, 0, 0);

        public int IntervalMinutes
        {
            get { return _IntervalMinutes; }
            // Values outside 1 to 59 fall back to 1. The property only affects list filling done
            // after it is set.
            set { _IntervalMinutes = (value > 0 && value < 60) ? value : 1; }
        }

        public int IntervalHours
        {
            get { return _IntervalHours; }
            set { _IntervalHours = (value > 0 && value < 24) ? value : 1; }
        }

        public DateTime DefaultDisplayTime
        {
            get { return _DefaultDisplayTime; }
            set { _DefaultDisplayTime = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                loadMin(_IntervalMinutes);
                loadHour(_IntervalHours);
                _setTimeDisplay(_DefaultDisplayTime);
            }
        }

        private void loadHour(int interval)
        {
            ddlHour.Items.Clear();
            // Example: interval 6 gives 00, 06, 12, 18. Interval 0 or 30 falls back to step 1 and
            // gives all 24 hours.
            int step = (interval > 0 && interval < 24) ? interval : 1;
            for (int hour = 0; hour < 24; hour += step)
            {
                ddlHour.Items.Add(string.Format("{0:00}", hour));
            }
        }

        private void loadMin(int interval)
        {
            ddlMin.Items.Clear();
            int step = (interval > 0 && interval < 60) ? interval : 1;
            for (int minute = 0; minute < 60; minute += step)
            {
                ddlMin.Items.Add(string.Format("{0:00}", minute));
            }
        }

        /// <summary>
        /// The intervals passed here fill the lists but are not stored, so a later setTimeDisplay
        /// refills the lists with the property values.
        /// </summary>
        public void setTimeInterval(int interval_MM, int interval_HH)
        {
            loadMin(interval_MM);
            loadHour(interval_HH);
            _setTimeDisplay(_DefaultDisplayTime);
        }

        public void setTimeDisplay(DateTime pTime)
        {
            _DefaultDisplayTime = pTime;
            loadHour(_IntervalHours);
            loadMin(_IntervalMinutes);
            _setTimeDisplay(pTime);
        }

        private void _setTimeDisplay(DateTime pTime)
        {
            // Selection is by two-digit text. With a 15-minute step, a minute of 20 matches no
            // item in the list.
            ddlHour.SelectedValue = string.Format("{0:00}", pTime.Hour);
            ddlMin.SelectedValue = string.Format("{0:00}", pTime.Minute);
        }

        public DateTime getTime()
        {
            string hourText = ddlHour.SelectedValue;
            string minuteText = ddlMin.SelectedValue;
            if (string.IsNullOrEmpty(hourText))
            {
                hourText = "00";
            }
            if (string.IsNullOrEmpty(minuteText))
            {
                minuteText = "00";
            }

            int hour;
            // Unparsable or out-of-range text falls back to 0. A value of "00" also ends at 0
            // through the <= 0 test.
            if (!int.TryParse(hourText, out hour) || hour <= 0 || hour >= 24)
            {
                hour = 0;
            }

            int minute;
            if (!int.TryParse(minuteText, out minute) || minute <= 0 || minute >= 60)
            {
                minute = 0;
            }

            return new DateTime(2010, 1, 1, hour, minute, 0);
        }

        public TimePickerControl()
        {
        }
    }
}
