/*
 * Outcome of a user-to-terminal operation: a message and an InfoType. The type starts as INFO
 * (value 0) and the message as null, and UserstoTerminalController writes them only when a step
 * fails.
 */
using System.Net.Sockets;

namespace AccessManagerWebAPI
{
    public class UsersToTermStatus
    {
        private string StatusMsgField;
        private InfoType infoTypeField;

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
