<%@ Page Title="Absent Report" Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true"
    CodeBehind="frmReportAbsentPresent.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.frmReportAbsentPresent" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Assembly="Microsoft.ReportViewer.WebForms" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="Absent Report" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<fieldset>
    <legend><asp:Localize ID="Localize2" runat="server" Text="Search Options" /></legend>
    <table>
    <tr>
        <td><asp:Label ID="lblUserID" runat="server" Text="User ID" />:</td>
        <td>
            <asp:TextBox ID="txtUserID" runat="server" />
            <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender4" runat="server" TargetControlID="txtUserID" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblDepartment" runat="server" Text="Department" />:</td>
        <td>
            <asp:DropDownList ID="ddlDepartment" runat="server" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblStartDate" runat="server" Text="Start Date" />:</td>
        <td>
            <asp:TextBox ID="txtStartDate" runat="server" />
            <cc1:CalendarExtender ID="CalendarExtenderStartDate" runat="server" TargetControlID="txtStartDate" Format="yyyy-MM-dd" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblEndDate" runat="server" Text="End Date" />:</td>
        <td>
            <asp:TextBox ID="txtEndDate" runat="server" />
            <cc1:CalendarExtender ID="CalendarExtenderEndDate" runat="server" TargetControlID="txtEndDate" Format="yyyy-MM-dd" />
        </td>
    </tr>
    <tr>
        <td><asp:Localize ID="Localize3" runat="server" Text="Days" />:</td>
        <td>
            <asp:Label ID="lblDaysSun" runat="server" Text="Sun" /><asp:CheckBox ID="chkDaySun" runat="server" />
            <asp:Label ID="lblDayMon" runat="server" Text="Mon" /><asp:CheckBox ID="chkDayMon" runat="server" />
            <asp:Label ID="lblDayTue" runat="server" Text="Tue" /><asp:CheckBox ID="chkDayTue" runat="server" />
            <asp:Label ID="lblDayWed" runat="server" Text="Wed" /><asp:CheckBox ID="chkDayWed" runat="server" />
            <asp:Label ID="lblDayThu" runat="server" Text="Thu" /><asp:CheckBox ID="chkDayThu" runat="server" />
            <asp:Label ID="lblDayFri" runat="server" Text="Fri" /><asp:CheckBox ID="chkDayFri" runat="server" />
            <asp:Label ID="lblDaySat" runat="server" Text="Sat" /><asp:CheckBox ID="chkDaySat" runat="server" />
            <asp:Label ID="lblDayHoliday" runat="server" Text="Holiday" /><asp:CheckBox ID="chkDayHoliday" runat="server" />
        </td>
    </tr>
    <tr>
        <td></td>
        <td><asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" /></td>
    </tr>
    </table>
</fieldset>
<asp:Button ID="btnReportShowPopup" runat="server" Style="display: none" CausesValidation="false" />
<cc1:ModalPopupExtender ID="mdlReportPopup" runat="server" TargetControlID="btnReportShowPopup" PopupControlID="pnlReportPopup"
    BackgroundCssClass="modalBackground" />
<asp:Panel ID="pnlReportPopup" runat="server" CssClass="modalPopup">
    <h3><asp:Label ID="lblReportPopupHeader" runat="server" Text="Absent Report" /></h3>
    <rsweb:ReportViewer ID="ReportViewerAbsent" runat="server" Width="100%" OnLoad="ReportViewerAbsent_Load" OnReportRefresh="ReportViewerAbsent_ReportRefresh">
        <LocalReport>
            <DataSources>
                <rsweb:ReportDataSource Name="DataSet1" DataSourceId="objDataSourceReportAbsent" />
            </DataSources>
        </LocalReport>
    </rsweb:ReportViewer>
    <asp:ObjectDataSource ID="objDataSourceReportAbsent" runat="server" TypeName="ObraTra.BelsaNixAccessManager.ReportClass" SelectMethod="GetReportAbsentPresentBySearchOptions"
        OnSelecting="objDataSourceReportAbsent_Selecting" OnSelected="objDataSourceReportAbsent_Selected">
        <SelectParameters>
                <asp:Parameter Name="pUserID" />
                <asp:Parameter Name="pDepartmentID" />
                <asp:Parameter Name="pFromDate" />
                <asp:Parameter Name="pToDate" />
                <asp:Parameter Name="pHolidaySelected" />
                <asp:Parameter Name="pMondaySelected" />
                <asp:Parameter Name="pTuesdaySelected" />
                <asp:Parameter Name="pWednesdaySelected" />
                <asp:Parameter Name="pThursdaySelected" />
                <asp:Parameter Name="pFridaySelected" />
                <asp:Parameter Name="pSaturdaySelected" />
                <asp:Parameter Name="pSundaySelected" />
                <asp:Parameter Name="pError" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:Button ID="btnReportPopupClose" runat="server" Text="Close" CausesValidation="false" OnClick="btnReportPopupClose_Click" />
</asp:Panel>
<fieldset>
    <legend><asp:Localize ID="Localize122" runat="server" Text="Default Report Setting" /></legend>
    <table>
    <tr>
        <td><asp:Label ID="lblDeptSetting" runat="server" Text="Department" />:</td>
        <td>
            <asp:DropDownList ID="ddlDeptSetting" runat="server" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblPeriodSetting" runat="server" Text="Period" />:</td>
        <td>
            <asp:DropDownList ID="ddlPeriodSetting" runat="server" />
        </td>
    </tr>
    <tr>
        <td><asp:Localize ID="Localize33" runat="server" Text="Days" />:</td>
        <td>
            <asp:Label ID="lblDaysSunSetting" runat="server" Text="Sun" /><asp:CheckBox ID="chkDaySunSetting" runat="server" />
            <asp:Label ID="lblDayMonSetting" runat="server" Text="Mon" /><asp:CheckBox ID="chkDayMonSetting" runat="server" />
            <asp:Label ID="lblDayTueSetting" runat="server" Text="Tue" /><asp:CheckBox ID="chkDayTueSetting" runat="server" />
            <asp:Label ID="lblDayWedSetting" runat="server" Text="Wed" /><asp:CheckBox ID="chkDayWedSetting" runat="server" />
            <asp:Label ID="lblDayThuSetting" runat="server" Text="Thu" /><asp:CheckBox ID="chkDayThuSetting" runat="server" />
            <asp:Label ID="lblDayFriSetting" runat="server" Text="Fri" /><asp:CheckBox ID="chkDayFriSetting" runat="server" />
            <asp:Label ID="lblDaySatSetting" runat="server" Text="Sat" /><asp:CheckBox ID="chkDaySatSetting" runat="server" />
            <asp:Label ID="lblDayHolidaySetting" runat="server" Text="Holiday" /><asp:CheckBox ID="chkDayHolidaySetting" runat="server" />
        </td>
    </tr>
    <tr>
        <td></td>
        <td><asp:Button ID="btnSet" runat="server" Text="Save Setting" OnClick="btnSet_Click" /></td>
    </tr>
    </table>
</fieldset>
</asp:Content>
