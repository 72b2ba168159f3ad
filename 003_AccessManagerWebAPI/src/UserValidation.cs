/*
 * Result record for one user: the user id, a status message and an InfoType. It holds values only;
 * StatusType reads INFO (value 0), and the id and message read null until a caller sets them.
 */
using System.Net.Sockets;

namespace AccessManagerWebAPI
{
    public class UserValidation
    {
        private string userIDField;
        private string StatusMsgField;
        private InfoType infoTypeField;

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
}
