<%@ Page Title="Detail Report" Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true"
    CodeBehind="frmReportInOutDetail.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.frmReportInOutDetail" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Assembly="Microsoft.ReportViewer.WebForms" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="Detail Report" /></h2>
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
        <td></td>
        <td>
            <asp:CheckBox ID="cbsimplereport" runat="server" Text="Summary report" />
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
    <h3><asp:Label ID="lblReportPopupHeader" runat="server" Text="Detail Report" /></h3>
    <rsweb:ReportViewer ID="ReportViewerInOutDetail" runat="server" Width="100%" OnLoad="ReportViewerInOutDetail_Load" OnReportRefresh="ReportViewerInOutDetail_ReportRefresh">
        <LocalReport>
            <DataSources>
                <rsweb:ReportDataSource Name="DataSet1" DataSourceId="objDataSourceReportInOutDetail" />
            </DataSources>
        </LocalReport>
    </rsweb:ReportViewer>
    <asp:ObjectDataSource ID="objDataSourceReportInOutDetail" runat="server" TypeName="ObraTra.BelsaNixAccessManager.ReportClass" SelectMethod="GetReportInOutDetailBySearchOptions"
        OnSelecting="objDataSourceReportInOutDetail_Selecting" OnSelected="objDataSourceReportInOutDetail_Selected">
        <SelectParameters>
                <asp:Parameter Name="pUserID" />
                <asp:Parameter Name="pDepartmentID" />
                <asp:Parameter Name="pFromDate" />
                <asp:Parameter Name="pToDate" />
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
        <td></td>
        <td><asp:Button ID="btnSet" runat="server" Text="Save Setting" OnClick="btnSet_Click" /></td>
    </tr>
    </table>
</fieldset>
</asp:Content>
