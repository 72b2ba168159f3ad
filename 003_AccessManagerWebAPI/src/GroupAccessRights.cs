using AccessManagerCore;

namespace AccessManagerWebAPI
{
    /// <summary>
    /// A group as GroupsController saves it: the group row and its access-right rows, eight for
    /// each access right (one per weekday and one for holidays).
    /// </summary>
    public class GroupAccessRights
    {
        public GroupMap group;

        public GroupRightsMap[] access_rights;
    }
}
