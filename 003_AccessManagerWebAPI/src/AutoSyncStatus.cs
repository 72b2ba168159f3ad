/*
 * Holds a status message paired with an InfoType level. The two properties only store and return
 * their backing fields. They add no validation, and no defaults beyond null and the enum's
 * default.
 */
namespace AccessManagerWebAPI
{
    public class AutoSyncStatus
    {
        private string StatusMsgField;

        public string StatusMSG
        {
            get
            {
                return this.StatusMsgField; ;
            }
            set
            {
                StatusMsgField = value;
            }
        }

        private InfoType infoTypeField;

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
