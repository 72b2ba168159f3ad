using System;
using System.Web;
using System.IO;

namespace AccessManagerWebAPI
{
    #region Department
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class Department
    {

        private int departmentIDField;

        private string departmentNameField;

        private string departmentDescriptionField;

        /// <remarks/>
        public int departmentID
        {
            get
            {
                return this.departmentIDField;
            }
            set
            {
                this.departmentIDField = value;
            }
        }

        /// <remarks/>
        public string departmentName
        {
            get
            {
                return this.departmentNameField;
            }
            set
            {
                this.departmentNameField = value;
            }
        }

        /// <remarks/>
        public string departmentDescription
        {
            get
            {
                return this.departmentDescriptionField;
            }
            set
            {
                this.departmentDescriptionField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class getDepartmentCriteria
    {

        private int departmentIDField;

        private bool departmentIDFieldSpecified;

        private string deptNameIDField = "General";

        private bool deptNameFieldSpecified;

        /// <remarks/>
        public int departmentID
        {
            get
            {
                return this.departmentIDField;
            }
            set
            {
                this.departmentIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool departmentIDSpecified
        {
            get
            {
                return this.departmentIDFieldSpecified;
            }
            set
            {
                this.departmentIDFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string departmentName
        {
            get
            {
                return this.deptNameIDField;
            }
            set
            {
                this.deptNameIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool departmentNameSpecified
        {
            get
            {
                return this.deptNameFieldSpecified;
            }
            set
            {
                this.deptNameFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DeptUpdateStatus
    {

        private int deptIDField;

        private string StatusMsgField;

        private InfoType infoTypeField;

        /// <remarks/>
        public int deptID
        {
            get
            {
                return this.deptIDField;
            }
            set
            {
                this.deptIDField = value;
            }
        }

        /// <remarks/>
        public string StatusMSG
        {
            get
            {
                return this.StatusMsgField;
            }
            set
            {
                this.StatusMsgField = value;
            }
        }

        /// <remarks/>
        public InfoType StatusType
        {
            get
            {
                return this.infoTypeField;
            }
            set
            {
                this.infoTypeField = value;
            }
        }
    }

    #region bells
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class BellSchedule
    {

        private string terminalIDField;

        private Weekday dayOfWeekField;

        private int timeSessionField;

        private bool useBuzzerField;

        private bool useBellField;

        private BellDuration durationField;

        /// <remarks/>
        public string TerminalID
        {
            get
            {
                return this.terminalIDField;
            }
            set
            {
                this.terminalIDField = value;
            }
        }

        /// <remarks/>
        public Weekday DayOfWeek
        {
            get
            {
                return this.dayOfWeekField;
            }
            set
            {
                this.dayOfWeekField = value;
            }
        }

        /// <remarks/>
        public int TimeSession
        {
            get
            {
                return this.timeSessionField;
            }
            set
            {
                this.timeSessionField = value;
            }
        }

        /// <remarks/>
        public bool useBuzzer
        {
            get
            {
                return this.useBuzzerField;
            }
            set
            {
                this.useBuzzerField = value;
            }
        }

        /// <remarks/>
        public bool useBell
        {
            get
            {
                return this.useBellField;
            }
            set
            {
                this.useBellField = value;
            }
        }

        /// <remarks/>
        public BellDuration Duration
        {
            get
            {
                return this.durationField;
            }
            set
            {
                this.durationField = value;
            }
        }
    }
    #endregion bells

    #region door_schedule

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DoorSchedule
    {

        private string TerminalIDField;

        private string MonField = "000000000000000000000000000000000000000000000000";


        private string TueField = "000000000000000000000000000000000000000000000000";


        private string WedField = "000000000000000000000000000000000000000000000000";


        private string ThuField = "000000000000000000000000000000000000000000000000";


        private string FriField = "000000000000000000000000000000000000000000000000";


        private string SatField = "000000000000000000000000000000000000000000000000";


        private string SunField = "000000000000000000000000000000000000000000000000";


        private string HolField = "000000000000000000000000000000000000000000000000";

        /// <remarks/>
        public string TerminalID
        {
            get
            {
                return this.TerminalIDField;
            }
            set
            {
                this.TerminalIDField = value;
            }
        }

        /// <remarks/>
        public string MonTimePattern
        {
            get
            {
                return this.MonField;
            }
            set
            {
                this.MonField = value;
            }
        }

        /// <remarks/>
        public string TueTimePattern
        {
            get
            {
                return this.TueField;
            }
            set
            {
                this.TueField = value;
            }
        }

        /// <remarks/>
        public string WedTimePattern
        {
            get
            {
                return this.WedField;
            }
            set
            {
                this.WedField = value;
            }
        }

        /// <remarks/>
        public string ThurTimePattern
        {
            get
            {
                return this.ThuField;
            }
            set
            {
                this.ThuField = value;
            }
        }

        /// <remarks/>
        public string FriTimePattern
        {
            get
            {
                return this.FriField;
            }
            set
            {
                this.FriField = value;
            }
        }

        /// <remarks/>
        public string SatTimePattern
        {
            get
            {
                return this.SatField;
            }
            set
            {
                this.SatField = value;
            }
        }

        /// <remarks/>
        public string SunTimePattern
        {
            get
            {
                return this.SunField;
            }
            set
            {
                this.SunField = value;
            }
        }

        /// <remarks/>
        public string HolTimePattern
        {
            get
            {
                return this.HolField;
            }
            set
            {
                this.HolField = value;
            }
        }
    }
    #endregion door_schedule

    #region trigger
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class Trigger
    {

        private triggerType triggerTypeField;

        private string triggerNameField;

        private Timespec[] timeSpecField;

        /// <remarks/>
        public triggerType triggerType
        {
            get
            {
                return this.triggerTypeField;
            }
            set
            {
                this.triggerTypeField = value;
            }
        }

        /// <remarks/>
        public string triggerName
        {
            get
            {
                return this.triggerNameField;
            }
            set
            {
                this.triggerNameField = value;
            }
        }

        /// <remarks/>
        public Timespec[] timeSpec
        {
            get
            {
                return this.timeSpecField;
            }
            set
            {
                this.timeSpecField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class getTriggersCriteria
    {

        private triggerType? triggerTypeField;

        private bool triggerTypeFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public triggerType? triggerType
        {
            get
            {
                return this.triggerTypeField;
            }
            set
            {
                this.triggerTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool triggerTypeSpecified
        {
            get
            {
                return this.triggerTypeFieldSpecified;
            }
            set
            {
                this.triggerTypeFieldSpecified = value;
            }
        }
    }
    #endregion trigger

    #endregion Department

    #region Common
    public class Common
    {
        public const string VERSION = "Access Manager API v1.0.4 (2012.02.24 1201)";

        #region Access_Database_Connection
        // access database
        public static string access_database = "access_database_setup";

        // elements in access_database app config
        public static string accessdb_appID = "ApplicationID";
        public static string accessdb_dbuser = "DatabaseUser";
        public static string accessdb_dbpw = "DatabasePassword";

        public static string dbCEPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                                        +@"\BelsaNix\AccessManager\AccessManager_Config";

        public static string DBCEconnectionSTRING()
        {
            string s = "Data Source= "+dbCEPath;
            s += ";File Mode=shared read;Max Buffer Size=1024;Persist Security Info=False;";
            return s;
        }

        #endregion

        #region Group Management Errors
        public static string grpIDexist_error = "Violation of PRIMARY KEY constraint 'PK_access_groups'.";

        public static string grpdeptID_error = "Cannot insert the value NULL into column 'DepartmentID'";

        public static string grpupdatedept_error = "The UPDATE statement conflicted with the FOREIGN KEY constraint";

        public static string grpupdategrpid_error = "Groups does not exist...";
        #endregion

        #region Holiday Management Errors
        public static string hdayIDexist_error = "Violation of PRIMARY KEY constraint 'PK_access_holiday_1'";

        public static string hdayIDdelete_error = "Unable to delete, Holiday does not exist...";

        public static string hdayIDupdate_error = "Unable to update, Holiday does not exist...";
        #endregion


    }
    #endregion

    #region UserManagement

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class Status
    {

        private bool activeField;

        private bool autoMatchField;

        private bool smartCardField;

        private bool fingerprintField;

        private bool passwordField;

        /// <remarks/>
        public bool active
        {
            get
            {
                return this.activeField;
            }
            set
            {
                this.activeField = value;
            }
        }

        /// <remarks/>
        public bool autoMatch
        {
            get
            {
                return this.autoMatchField;
            }
            set
            {
                this.autoMatchField = value;
            }
        }

        /// <remarks/>
        public bool smartCard
        {
            get
            {
                return this.smartCardField;
            }
            set
            {
                this.smartCardField = value;
            }
        }

        /// <remarks/>
        public bool fingerprint
        {
            get
            {
                return this.fingerprintField;
            }
            set
            {
                this.fingerprintField = value;
            }
        }

        /// <remarks/>
        public bool password
        {
            get
            {
                return this.passwordField;
            }
            set
            {
                this.passwordField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class Fingerprint
    {

        private byte[] imageField;

        private FPType _fpType;

        /// <remarks/>
        public FPType fpType
        {
            get
            {
                return _fpType;
            }
            set
            {
                _fpType = value;
            }
        }

        /// <remarks/>
        public byte[] image
        {
            get
            {
                return this.imageField;
            }
            set
            {
                this.imageField = value;
            }
        }
    }


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class Timespec
    {

        private Weekday weekdayField;

        private string timePatternField;

        /// <remarks/>
        public Weekday weekday
        {
            get
            {
                return this.weekdayField;
            }
            set
            {
                this.weekdayField = value;
            }
        }

        /// <remarks/>
        public string timePattern
        {
            get
            {
                return this.timePatternField;
            }
            set
            {
                this.timePatternField = value;
            }
        }
    }


    #endregion UserManagement
}
