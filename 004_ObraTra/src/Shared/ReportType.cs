using System.Web;
using AccessManagerCore;

namespace ObraTra.Shared
{
    /// <summary>
    /// Defines the ReportType expected to be generated
    /// </summary>
    public enum ReportType
    {
        /// <summary>
        /// Zero is the value of an unset field, so NONE means no report was chosen.
        /// </summary>
        NONE = 0,
        REPORTABSENTPRESENT = 1,
        REPORTAUTOINOUT = 2,
        REPORTFIRE = 3,
        REPORTFIRSTINLASTOUT = 4,
        REPORTINOUTDETAIL = 5,
        REPORTLATE = 6,
        REPORTROLLCALL = 7

    }
}
