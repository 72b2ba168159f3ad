/*
 * Holds one access right: a name, a terminal serial, a quick-access flag and eight time-pattern
 * strings, one for each weekday plus one for holidays. The class stores values only and checks
 * nothing, so every pattern setter keeps whatever string it is given.
 */
using System.Net.Sockets;

namespace AccessManagerWebAPI
{
    public class AccessRight
    {
        private string terminalSNField;

        private bool quickAccessField;

        private string accessNamefield;

        /// <summary>
        /// Each pattern starts as 48 '0' characters. The setters accept any string, so neither the
        /// length nor the characters are checked here.
        /// </summary>
        private string MonField = "000000000000000000000000000000000000000000000000";
        private string TueField = "000000000000000000000000000000000000000000000000";
        private string WedField = "000000000000000000000000000000000000000000000000";
        private string ThuField = "000000000000000000000000000000000000000000000000";
        private string FriField = "000000000000000000000000000000000000000000000000";
        private string SatField = "000000000000000000000000000000000000000000000000";
        private string SunField = "000000000000000000000000000000000000000000000000";
        private string HolField = "000000000000000000000000000000000000000000000000";


        /// <summary>
        /// accessNamefield starts null; unlike the pattern fields, it has no initial value.
        /// </summary>
        public string AccessRightName { set { accessNamefield = value; } get { return accessNamefield; } }

        public string terminalSN
        {
            get
            {
                return this.terminalSNField;
            }
            set
            {
                this.terminalSNField = value;
            }
        }

 

        /// <remarks/>
        public bool quickAccess
        {
            get
            {
                return this.quickAccessField;
            }
            set
            {
                this.quickAccessField = value;
            }
        }

        public string MonTimePattern { set { MonField = value; } get { return MonField; } }
        public string TueTimePattern { set { TueField = value; } get { return TueField; } }
        public string WedTimePattern { set { WedField = value; } get { return WedField; } }
        /// <summary>
        /// ThurTimePattern is the one pattern property whose name differs from its field prefix
        /// (ThuField); both refer to the same stored value.
        /// </summary>
        public string ThurTimePattern { set { ThuField = value; } get { return ThuField; } }
        public string FriTimePattern { set { FriField = value; } get { return FriField; } }
        public string SatTimePattern { set { SatField = value; } get { return SatField; } }
        public string SunTimePattern { set { SunField = value; } get { return SunField; } }
        public string HolTimePattern { set { HolField = value; } get { return HolField; } }

    }
}
