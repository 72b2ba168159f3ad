<%@ Page Title="Attendance Report" Language="C#" MasterPageFile="~/BelsaNixReport/Site-Report.Master" AutoEventWireup="true"
    CodeBehind="frmReport_InOutAttendance.aspx.cs" Inherits="ObraTra.DorleVan.frmReport_InOutAttendance" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Assembly="Microsoft.ReportViewer.WebForms" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2>Attendance Report</h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<fieldset>
    <legend>Search Options</legend>
    <table>
        <tr>
            <td><asp:Label ID="lblUserID" runat="server" Text="User ID" AssociatedControlID="ddlUserID" />:</td>
            <td>
                <asp:DropDownList ID="ddlUserID" runat="server" />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="lblEmployeeNo" runat="server" Text="Employee No" AssociatedControlID="txtEmployeeNo" />:</td>
            <td>
                <asp:TextBox ID="txtEmployeeNo" runat="server" />
                <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtEmployeeNo" WatermarkText="Employee number" />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="lblFirstName" runat="server" Text="First Name" AssociatedControlID="txtFirstName" />:</td>
            <td>
                <asp:TextBox ID="txtFirstName" runat="server" />
                <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender3" runat="server" TargetControlID="txtFirstName" WatermarkText="First name" />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="lblDepartment" runat="server" Text="Department" AssociatedControlID="ddlDepartment" />:</td>
            <td>
                <asp:DropDownList ID="ddlDepartment" runat="server" />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="lblEmployeeType" runat="server" Text="Employee Type" AssociatedControlID="ddlEmpoyeeType" />:</td>
            <td>
                <asp:DropDownList ID="ddlEmpoyeeType" runat="server" OnDataBound="ddlEmpoyeeType_DataBound" />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="lblGroupType" runat="server" Text="Group Type" AssociatedControlID="ddlGroupType" />:</td>
            <td>
                <asp:DropDownList ID="ddlGroupType" runat="server" OnDataBound="ddlGroupType_DataBound" />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="lblFromDate" runat="server" Text="From Date" AssociatedControlID="txtFromDate" />:</td>
            <td>
                <asp:TextBox ID="txtFromDate" runat="server" />
                <cc1:CalendarExtender ID="CalendarExtenderFromDate" runat="server" TargetControlID="txtFromDate" Format="yyyy-MM-dd" />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="lblToDate" runat="server" Text="To Date" AssociatedControlID="txtToDate" />:</td>
            <td>
                <asp:TextBox ID="txtToDate" runat="server" />
                <cc1:CalendarExtender ID="CalendarExtenderToDate" runat="server" TargetControlID="txtToDate" Format="yyyy-MM-dd" />
            </td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" /></td>
        </tr>
    </table>
</fieldset>
<%-- btnSearch_Click shows the report popup; the viewer reads its rows from objDataSourceReportInOutAttendance, whose Selecting handler takes the search options. --%>
<asp:Button ID="btnReportShowPopup" runat="server" Style="display: none" CausesValidation="false" />
<cc1:ModalPopupExtender ID="mdlReportPopup" runat="server" TargetControlID="btnReportShowPopup" PopupControlID="pnlReportPopup"
    CancelControlID="btnReportPopupClose" />
<asp:Panel ID="pnlReportPopup" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <h3><asp:Label ID="lblReportPopupHeader" runat="server" Text="Attendance Report" /></h3>
            <rsweb:ReportViewer ID="ReportViewerInOutAttendance" runat="server" Width="100%" OnLoad="ReportViewerInOutAttendance_Load" OnReportRefresh="ReportViewerInOutAttendance_ReportRefresh">
                <LocalReport>
                    <DataSources>
                        <rsweb:ReportDataSource Name="DataSet1" DataSourceId="objDataSourceReportInOutAttendance" />
                    </DataSources>
                </LocalReport>
            </rsweb:ReportViewer>
            <asp:ObjectDataSource ID="objDataSourceReportInOutAttendance" runat="server" TypeName="ObraTra.DorleVan.ReportClass" SelectMethod="GetReportInOutAttendanceBySearchOptions"
                OnSelecting="objDataSourceReportInOutAttendance_Selecting" OnSelected="objDataSourceReportInOutAttendance_Selected" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <%-- Closes on the client: a postback would reopen the popup (the viewer's Load handler shows it again once a report was run). --%>
    <asp:Button ID="btnReportPopupClose" runat="server" Text="Close" CausesValidation="false" UseSubmitBehavior="false"
        OnClientClick="this.parentNode.style.display = 'none'; return false;" />
</asp:Panel>
</asp:Content>
