/*
 * Holds a set of report settings as public fields, with no logic of its own; nothing here checks
 * or converts any value.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AccessManager.BusinessLogic;
using AccessManagerDBManager;
using System.Timers;
using System.Xml.Serialization;

namespace ObraTra.BelsaNixAccessManager
{
    public class rptSetting
    {
        public rptSetting()
        {
        }

        /// <summary>
        /// Each nullable field may stay null, so a caller can tell a setting never given from a
        /// real 0 or false.
        /// </summary>
        public int? departmentID;
        public DateTime? startDate;
        public DateTime? endDate;
        public bool? overnight;
        public bool? absentDays;
        public string excludeDays;
        public string startTime;
        public string endTime;
        public string eventTrigger;
        public int? option;
        public bool? reset;
        public string resetTime;
    }
}
