using System.Net.Sockets;

namespace AccessManagerWebAPI
{
    /// <remarks/>
    public class AutoSyncStatus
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
