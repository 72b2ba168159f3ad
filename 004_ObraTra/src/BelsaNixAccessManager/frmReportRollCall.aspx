<%@ Page Title="User Status Report" Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true"
    CodeBehind="frmReportRollCall.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.frmReportRollCall" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Assembly="Microsoft.ReportViewer.WebForms" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="User Status Report" /></h2>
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
        <td><asp:Label ID="lblTrigger" runat="server" Text="Last Event" />:</td>
        <td>
            <asp:DropDownList ID="ddlTrigger" runat="server" />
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
    <h3><asp:Label ID="lblReportPopupHeader" runat="server" Text="User Status Report" /></h3>
    <rsweb:ReportViewer ID="ReportViewerRollCall" runat="server" Width="100%" OnLoad="ReportViewerRollCall_Load" OnReportRefresh="ReportViewerRolLCall_ReportRefresh">
        <LocalReport>
            <DataSources>
                <rsweb:ReportDataSource Name="DataSet1" DataSourceId="objDataSourceReportRollCall" />
            </DataSources>
        </LocalReport>
    </rsweb:ReportViewer>
    <asp:ObjectDataSource ID="objDataSourceReportRollCall" runat="server" TypeName="ObraTra.BelsaNixAccessManager.ReportClass" SelectMethod="GetReportRollCallBySearchOptions"
        OnSelecting="objDataSourceReportRollCall_Selecting" OnSelected="objDataSourceReportRollCall_Selected">
        <SelectParameters>
                <asp:Parameter Name="pUserID" />
                <asp:Parameter Name="pDepartmentID" />
                <asp:Parameter Name="pEventID" />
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
        <td><asp:Label ID="lblTriggerSetting" runat="server" Text="Last Event" />:</td>
        <td>
            <asp:DropDownList ID="ddlTriggerSetting" runat="server" />
        </td>
    </tr>
    <tr>
        <td></td>
        <td><asp:Button ID="btnSet" runat="server" Text="Save Setting" OnClick="btnSet_Click" /></td>
    </tr>
    </table>
</fieldset>
</asp:Content>
