/*
 * Data shapes for users. User carries identity, names, admin level, password, group and department
 * memberships, fingerprint settings, status, fingerprint records, card serial and fingerprint
 * group id. PartialUsersCriteria holds one boolean for every User property except userID, and
 * getUsersCriteria holds search filters. All three are plain get/set property holders with no
 * validation, so every value stays exactly as the caller or deserializer set it. Reference-typed
 * members start null, and value-typed members start at their type's default.
 */
using System;
using System.Net.Sockets;

namespace AccessManagerWebAPI
{
    /// <summary>
    /// All thirteen properties are independent, and setting one never changes another.
    /// </summary>
    public class User
    {
        private string userIDField;

        private string lastNameField;

        private string firstNameField;

        /// <summary>
        /// otherName sits beside lastName and firstName; all three are independent strings with no
        /// length limit here.
        /// </summary>
        private string otherNameField;

        /// <summary>
        /// When unset, this reads AdminLevel.PERSONALUSER, the enum's value 0.
        /// </summary>
        private AdminLevel adminLevelField;

        /// <summary>
        /// Holds whatever string is assigned, and nothing in this class transforms it.
        /// </summary>
        private string passwordField;

        /// <summary>
        /// groupID and departmentID are arrays, so a user can list several groups and departments.
        /// Both start null rather than empty, so callers iterating them must handle null.
        /// </summary>
        private int[] groupIDField;

        private int[] departmentIDField;

        /// <summary>
        /// When unset, this reads FingerprintSecurityLevel.LOWEST (value 0).
        /// </summary>
        private FingerprintSecurityLevel fingerprintSecurityLevelField;

        private Status statusField;

        /// <summary>
        /// fingerprints starts null. When set, the array is stored by reference, so later changes
        /// to the caller's array show through this property.
        /// </summary>
        private Fingerprint[] fingerprintsField;

        /// <summary>
        /// The card serial is a string, and any characters the caller supplies are kept as given.
        /// </summary>
        private string cardsnField;

        /// <summary>
        /// fpgroupid is an int, so an unset value reads 0 and cannot be told apart from an explicit
        /// 0.
        /// </summary>
        private int fpgroupidField;

        /// <remarks/>
        public string userID
        {
            get
            {
                return this.userIDField;
            }
            set
            {
                this.userIDField = value;
            }
        }

        /// <remarks/>
        public string lastName
        {
            get
            {
                return this.lastNameField;
            }
            set
            {
                this.lastNameField = value;
            }
        }

        /// <remarks/>
        public string firstName
        {
            get
            {
                return this.firstNameField;
            }
            set
            {
                this.firstNameField = value;
            }
        }

        /// <remarks/>
        public string otherName
        {
            get
            {
                return this.otherNameField;
            }
            set
            {
                this.otherNameField = value;
            }
        }

        /// <remarks/>
        public AdminLevel adminLevel
        {
            get
            {
                return this.adminLevelField;
            }
            set
            {
                this.adminLevelField = value;
            }
        }

        /// <remarks/>
        public string password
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

        /// <remarks/>
        public int[] groupID
        {
            get
            {
                return this.groupIDField;
            }
            set
            {
                this.groupIDField = value;
            }
        }

        /// <remarks/>
        public int[] departmentID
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
        public FingerprintSecurityLevel fingerprintSecurityLevel
        {
            get
            {
                return this.fingerprintSecurityLevelField;
            }
            set
            {
                this.fingerprintSecurityLevelField = value;
            }
        }

        /// <remarks/>
        public Status status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }

        /// <remarks/>
        public Fingerprint[] fingerprints
        {
            get
            {
                return this.fingerprintsField;
            }
            set
            {
                this.fingerprintsField = value;
            }
        }

        /// <remarks/>
        public string cardsn
        {
            get
            {
                return this.cardsnField;
            }
            set
            {
                this.cardsnField = value;
            }
        }

        /// <remarks/>
        public int fpgroupid
        {
            get
            {
                return this.fpgroupidField;
            }
            set
            {
                this.fpgroupidField = value;
            }
        }
    }

    /// <remarks/>
    public class PartialUsersCriteria
    {
        /// <summary>
        /// Each flag shares its name with a User property, and all twelve start false. userID has
        /// no flag, so it cannot be toggled through this class.
        /// </summary>
        private bool lastNameField;

        private bool firstNameField;

        private bool otherNameField;

        private bool adminLevelField;

        /// <summary>
        /// The password flag holds only true or false, never password text.
        /// </summary>
        private bool passwordField;

        private bool groupIDField;

        private bool departmentIDField;

        private bool fingerprintSecurityLevelField;

        private bool statusField;

        /// <summary>
        /// fingerprints and fpgroupid are separate booleans, so each can be toggled independently.
        /// </summary>
        private bool fingerprintsField;

        private bool cardsnField;

        private bool fpgroupidField;

        /// <remarks/>
        public bool lastName
        {
            get
            {
                return this.lastNameField;
            }
            set
            {
                this.lastNameField = value;
            }
        }

        /// <remarks/>
        public bool firstName
        {
            get
            {
                return this.firstNameField;
            }
            set
            {
                this.firstNameField = value;
            }
        }

        /// <remarks/>
        public bool otherName
        {
            get
            {
                return this.otherNameField;
            }
            set
            {
                this.otherNameField = value;
            }
        }

        /// <remarks/>
        public bool adminLevel
        {
            get
            {
                return this.adminLevelField;
            }
            set
            {
                this.adminLevelField = value;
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

        /// <remarks/>
        public bool groupID
        {
            get
            {
                return this.groupIDField;
            }
            set
            {
                this.groupIDField = value;
            }
        }

        /// <remarks/>
        public bool departmentID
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
        public bool fingerprintSecurityLevel
        {
            get
            {
                return this.fingerprintSecurityLevelField;
            }
            set
            {
                this.fingerprintSecurityLevelField = value;
            }
        }

        /// <remarks/>
        public bool status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }

        /// <remarks/>
        public bool fingerprints
        {
            get
            {
                return this.fingerprintsField;
            }
            set
            {
                this.fingerprintsField = value;
            }
        }

        /// <remarks/>
        public bool cardsn
        {
            get
            {
                return this.cardsnField;
            }
            set
            {
                this.cardsnField = value;
            }
        }

        /// <remarks/>
        public bool fpgroupid
        {
            get
            {
                return this.fpgroupidField;
            }
            set
            {
                this.fpgroupidField = value;
            }
        }
    }

    /// <remarks/>
    public class getUsersCriteria
    {

        /// <summary>
        /// userID and partialUserID are separate strings, so one criteria object can carry an exact
        /// id and a partial one at the same time; this class does not choose between them.
        /// </summary>
        private string userIDField;

        private string partialUserIDField;

        /// <summary>
        /// The lastName, firstName and otherName filters start null, and this class applies no
        /// wildcard handling to them.
        /// </summary>
        private string lastNameField;

        private string firstNameField;

        private string otherNameField;

        /// <summary>
        /// departmentID is nullable and also has a Specified flag. A new object has null here and
        /// false there, and setting one does not change the other.
        /// </summary>
        private System.Nullable<int> departmentIDField;

        /// <summary>
        /// The string filters have no such flag, and each starts null.
        /// </summary>
        private bool departmentIDFieldSpecified;

        /// <remarks/>
        public string userID
        {
            get
            {
                return this.userIDField;
            }
            set
            {
                this.userIDField = value;
            }
        }

        /// <remarks/>
        public string partialUserID
        {
            get
            {
                return this.partialUserIDField;
            }
            set
            {
                this.partialUserIDField = value;
            }
        }

        /// <remarks/>
        public string lastName
        {
            get
            {
                return this.lastNameField;
            }
            set
            {
                this.lastNameField = value;
            }
        }

        /// <remarks/>
        public string firstName
        {
            get
            {
                return this.firstNameField;
            }
            set
            {
                this.firstNameField = value;
            }
        }

        /// <remarks/>
        public string otherName
        {
            get
            {
                return this.otherNameField;
            }
            set
            {
                this.otherNameField = value;
            }
        }

        /// <remarks/>
        public System.Nullable<int> departmentID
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
    }
}
