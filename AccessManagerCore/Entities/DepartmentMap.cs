namespace AccessManagerCore
{
    /// <summary>A department (table access_department). DepartmentID is assigned by the program.</summary>
    public class DepartmentMap
    {
        public virtual int DepartmentID { get; set; }
        public virtual string DepartmentName { get; set; }
        public virtual string DepartmentDesc { get; set; }
    }

    /// <summary>An access group of a department. GroupID is assigned by the program.</summary>
    public class GroupMap
    {
        public virtual int GroupID { get; set; }
        public virtual string GroupName { get; set; }
        public virtual DepartmentMap DepartmentMap { get; set; }
    }

    /// <summary>
    /// One weekday of a named access right of a group on a terminal: TimePattern holds the 48
    /// half-hour slots of WeekDay (a weekday name). GroupID is the stored group; GroupMap is the
    /// same group, read only.
    /// </summary>
    public class GroupRightsMap
    {
        public virtual int ID { get; set; }
        public virtual int AccessID { get; set; }
        public virtual string AccessRightName { get; set; }
        public virtual int GroupID { get; set; }
        public virtual GroupMap GroupMap { get; set; }
        public virtual string TerminalSN { get; set; }
        public virtual string WeekDay { get; set; }
        public virtual string TimePattern { get; set; }
        public virtual bool QuickAccess { get; set; }
    }
}
