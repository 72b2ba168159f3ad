namespace ObraTra.DorleVan
{
    public partial class frmDefault
    {
        protected global::System.Web.UI.WebControls.ImageButton imgButtonAddEmployee;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonViewEmployee;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonAssignGroup;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonAddLeave;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonViewLeave;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonAddGroup;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonAddEmpType;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonCreateShift;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonEditShift;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonAssignSchedule;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonLeaveSetup;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonAddHoliday;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonEditHoliday;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonFILO;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonDetail;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonAttendance;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonAbsent;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonLate;
    }
}
