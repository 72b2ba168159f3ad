<%@ Page Title="Add Manual Logs" Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true"
    CodeBehind="frmManualEventLog.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.frmManualEventLog" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="Add Manual Event Log" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<table>
    <tr>
        <td><asp:Label ID="lblUserID" runat="server" Text="User ID" />:</td>
        <td>
            <asp:TextBox ID="txtUserID" runat="server" MaxLength="20" ValidationGroup="detail" />
            <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtUserID" WatermarkText="User ID" />
            <asp:RequiredFieldValidator ID="UserIDRequired" runat="server" ControlToValidate="txtUserID" ValidationGroup="detail"
                Display="Dynamic" Text="User ID is required." CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblTerminal" runat="server" Text="Terminal" />:</td>
        <td><asp:DropDownList ID="ddlTerminal" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTerminal_SelectedIndexChanged" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblEvent" runat="server" Text="Event" />:</td>
        <td><asp:DropDownList ID="ddlEvent" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblDate" runat="server" Text="Date" />:</td>
        <td>
            <asp:TextBox ID="txtDate" runat="server" />
            <cc1:CalendarExtender ID="CalendarExtenderStartDate" runat="server" TargetControlID="txtDate" Format="yyyy-MM-dd" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblTime" runat="server" Text="Time" />:</td>
        <td><asp:DropDownList ID="ddlHour" runat="server" /> : <asp:DropDownList ID="ddlMinute" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblRemark" runat="server" Text="Remark" />:</td>
        <td><asp:TextBox ID="txtRemarks" runat="server" MaxLength="100" /></td>
    </tr>
    <tr>
        <td></td>
        <td><asp:Button ID="btnAddEventLog" runat="server" Text="Add" ValidationGroup="detail" OnClick="btnAddEventLog_Click" /></td>
    </tr>
</table>
</asp:Content>
