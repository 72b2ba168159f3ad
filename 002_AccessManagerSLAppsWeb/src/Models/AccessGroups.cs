/*
 * Holds one access group for the client: GroupID is the key and FullAccessGroupName is the display
 * label. A new instance starts at GroupID -1 with an empty name until it is filled in.
 */
using System.ComponentModel.DataAnnotations;
namespace AccessManager_SL_Apps.Web.Models
{
    public class AccessGroups
    {
        private int _GroupID;
        private string _FullAccessGroupName;

        public AccessGroups()
        {
            _GroupID = -1;
            _FullAccessGroupName = "";
        }

        [Key]
        public virtual int GroupID
        {
            get { return _GroupID; }
            set { _GroupID = value; }
        }

        public virtual string FullAccessGroupName
        {
            get { return _FullAccessGroupName; }
            set { _FullAccessGroupName = value; }
        }

    }
}
