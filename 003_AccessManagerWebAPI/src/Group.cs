/*
 * Data shapes for groups. Group holds an id, a name, a department and an array of AccessRight
 * entries. GroupUpdateStatus reports the outcome for one group id, and getGroupsCriteria is a
 * filter. Every member is a plain get/set pair, and no code here reads or enforces anything. The
 * criteria class pairs each id with a Specified flag, so a caller can tell "filter by id 0" apart
 * from "no filter", since both ids default to 0.
 */
using System.Net.Sockets;

namespace AccessManagerWebAPI
{
    public class Group
    {
        private int groupIDField;

        private string groupNameField;

        /// <summary>
        /// A Group holds a single department id, whereas User holds an array of department ids.
        /// </summary>
        private int departmentIDField;

        /// <summary>
        /// Starts null, so a Group with no rights set reports null, not an empty array.
        /// </summary>
        private AccessRight[] accessRightField;

        /// <remarks/>
        public int groupID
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
        public string groupName
        {
            get
            {
                return this.groupNameField;
            }
            set
            {
                this.groupNameField = value;
            }
        }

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
        public AccessRight[] accessRight
        {
            get
            {
                return this.accessRightField;
            }
            set
            {
                this.accessRightField = value;
            }
        }
    }

    /// <remarks/>
    public class GroupUpdateStatus
    {
        private int groupIDField;
        /// <summary>
        /// StatusMsgField starts null, so a status whose message was never set returns null rather
        /// than an empty string.
        /// </summary>
        private string StatusMsgField;
        /// <summary>
        /// Defaults to InfoType.INFO, the enum's first member (value 0), until a caller sets
        /// another type.
        /// </summary>
        private InfoType infoTypeField;

        /// <remarks/>
        public int groupID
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

    /// <remarks/>
    public class getGroupsCriteria
    {
        private int groupIDField;

        /// <summary>
        /// Both flags start false. Nothing in this class sets them when groupID or departmentID is
        /// assigned, so a caller must set them explicitly.
        /// </summary>
        private bool groupIDFieldSpecified;

        private int departmentIDField;

        private bool departmentIDFieldSpecified;

        /// <remarks/>
        public int groupID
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
        public bool groupIDSpecified
        {
            get
            {
                return this.groupIDFieldSpecified;
            }
            set
            {
                this.groupIDFieldSpecified = value;
            }
        }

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
