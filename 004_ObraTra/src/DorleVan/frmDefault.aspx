<%@ Page Title="Time Attendance" Language="C#" MasterPageFile="~/BelsaNixReport/Site-Report.Master" AutoEventWireup="true"
    CodeBehind="frmDefault.aspx.cs" Inherits="ObraTra.DorleVan.frmDefault" %>

<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2>Time Attendance</h2>
<%-- Buttons whose right the user lacks are disabled by the code-behind. --%>
<table>
    <tr><th colspan="5" align="left">Employees</th></tr>
    <tr><td><asp:ImageButton ID="imgButtonAddEmployee" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Enter Employee Detail" PostBackUrl="~/DorleVan/frmEmpUser.aspx" CausesValidation="false" /></td><td><asp:ImageButton ID="imgButtonViewEmployee" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="View/Edit Employee Detail" PostBackUrl="~/DorleVan/frmEditEmpUser.aspx" CausesValidation="false" /></td><td><asp:ImageButton ID="imgButtonAssignGroup" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Assign Employee/Group Type" PostBackUrl="~/DorleVan/frmEmp_GrpType.aspx?indicator=1" CausesValidation="false" /></td><td><asp:ImageButton ID="imgButtonAddLeave" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Add Employee Leave" PostBackUrl="~/DorleVan/frmEmp_Leave.aspx" CausesValidation="false" /></td><td><asp:ImageButton ID="imgButtonViewLeave" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="View/Edit Employee Leave" PostBackUrl="~/DorleVan/frmEmp_EditLeave.aspx" CausesValidation="false" /></td></tr>
    <tr><td>Enter Employee Detail</td><td>View/Edit Employee Detail</td><td>Assign Employee/Group Type</td><td>Add Employee Leave</td><td>View/Edit Employee Leave</td></tr>
    <tr><th colspan="5" align="left">Employee Group Setup</th></tr>
    <tr><td><asp:ImageButton ID="imgButtonAddGroup" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Add/Edit/Delete Group Type" PostBackUrl="~/DorleVan/frmEmp_Grp.aspx" CausesValidation="false" /></td></tr>
    <tr><td>Add/Edit/Delete Group Type</td></tr>
    <tr><th colspan="5" align="left">Employee Type Setup</th></tr>
    <tr><td><asp:ImageButton ID="imgButtonAddEmpType" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Add/Edit/Delete Employee Type" PostBackUrl="~/DorleVan/frmEmp_Type.aspx" CausesValidation="false" /></td></tr>
    <tr><td>Add/Edit/Delete Employee Type</td></tr>
    <tr><th colspan="5" align="left">Work/Shift Schedules</th></tr>
    <tr><td><asp:ImageButton ID="imgButtonCreateShift" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Create Shift Schedule" PostBackUrl="~/DorleVan/frmShift.aspx" CausesValidation="false" /></td><td><asp:ImageButton ID="imgButtonEditShift" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="View/Edit Shift Schedule" PostBackUrl="~/DorleVan/frmEditShift.aspx" CausesValidation="false" /></td><td><asp:ImageButton ID="imgButtonAssignSchedule" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Assign Schedules" PostBackUrl="~/DorleVan/frmEmpGrp_Sch.aspx" CausesValidation="false" /></td></tr>
    <tr><td>Create Shift Schedule</td><td>View/Edit Shift Schedule</td><td>Assign Schedules</td></tr>
    <tr><th colspan="5" align="left">Leave &amp; Holiday</th></tr>
    <tr><td><asp:ImageButton ID="imgButtonLeaveSetup" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Add/Edit/Delete Leave Type" PostBackUrl="~/DorleVan/frmLeaveTy.aspx" CausesValidation="false" /></td><td><asp:ImageButton ID="imgButtonAddHoliday" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Add Holidays" PostBackUrl="~/DorleVan/frmHolidays.aspx" CausesValidation="false" /></td><td><asp:ImageButton ID="imgButtonEditHoliday" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="View/Edit Holidays" PostBackUrl="~/DorleVan/frmEditHolidays.aspx" CausesValidation="false" /></td></tr>
    <tr><td>Add/Edit/Delete Leave Type</td><td>Add Holidays</td><td>View/Edit Holidays</td></tr>
    <tr><th colspan="5" align="left">Reports</th></tr>
    <tr><td><asp:ImageButton ID="imgButtonFILO" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Daily In/Out Report" PostBackUrl="~/DorleVan/rptFILO.aspx" CausesValidation="false" /></td><td><asp:ImageButton ID="imgButtonDetail" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Detail Report" PostBackUrl="~/DorleVan/rptIODt.aspx" CausesValidation="false" /></td><td><asp:ImageButton ID="imgButtonAttendance" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Attendance Report" PostBackUrl="~/DorleVan/rptIOAtt.aspx" CausesValidation="false" /></td><td><asp:ImageButton ID="imgButtonAbsent" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Absent Report" PostBackUrl="~/DorleVan/rptAbsPre.aspx" CausesValidation="false" /></td><td><asp:ImageButton ID="imgButtonLate" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Late Report" PostBackUrl="~/DorleVan/rptLate.aspx" CausesValidation="false" /></td></tr>
    <tr><td>Daily In/Out Report</td><td>Detail Report</td><td>Attendance Report</td><td>Absent Report</td><td>Late Report</td></tr>
</table>
</asp:Content>
