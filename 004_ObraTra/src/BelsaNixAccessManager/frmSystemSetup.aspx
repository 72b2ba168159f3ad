<%@ Page Title="Terminal Settings" Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true"
    CodeBehind="frmSystemSetup.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.frmSystemSetup" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2>Terminal Settings</h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<table>
    <tr>
        <td><asp:Label ID="lblTerminalGroup" runat="server" Text="Terminal Group" />:</td>
        <td>
            <asp:TextBox ID="txtTerminalGroup" runat="server" MaxLength="50" ValidationGroup="setup" />
            <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender2" runat="server" TargetControlID="txtTerminalGroup" WatermarkText="Terminal group" />
            <asp:RequiredFieldValidator ID="TerminalGroupRequired" runat="server" ControlToValidate="txtTerminalGroup" ValidationGroup="setup"
                Display="Dynamic" Text="Terminal group is required." CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblServerIP" runat="server" Text="Agent Server IP Address" />:</td>
        <td>
            <asp:TextBox ID="txtServerIPAddress" runat="server" MaxLength="50" ValidationGroup="setup" />
            <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender3" runat="server" TargetControlID="txtServerIPAddress" WatermarkText="IP address" />
            <asp:RequiredFieldValidator ID="IPAddressRequired" runat="server" ControlToValidate="txtServerIPAddress" ValidationGroup="setup"
                Display="Dynamic" Text="Server IP address is required." CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblSelectMethod" runat="server" Text="Anti-passback Method" />:</td>
        <td>
            <asp:DropDownList ID="ddlSelectMethod" runat="server" />
            <asp:RequiredFieldValidator ID="SelectMethodRequired" runat="server" ControlToValidate="ddlSelectMethod" ValidationGroup="setup"
                Display="Dynamic" Text="Method is required." CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblTimezone" runat="server" Text="Time Zone" />:</td>
        <td><asp:DropDownList ID="ddlTimezone" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:CheckBox ID="chkSNTPServer" runat="server" Text="SNTP Server" />:</td>
        <td>
            <asp:TextBox ID="txtSNTPServer" runat="server" MaxLength="50" />
            <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtSNTPServer" WatermarkText="SNTP server" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblMagicString" runat="server" Text="Magic String" />:</td>
        <td><asp:TextBox ID="txtMagicString" runat="server" TextMode="Password" MaxLength="50" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblServerPort" runat="server" Text="Agent Server Port" />:</td>
        <td>
            <asp:TextBox ID="txtServerPort" runat="server" MaxLength="5" ValidationGroup="setup" />
            <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender5" runat="server" TargetControlID="txtServerPort" WatermarkText="Port" />
            <asp:RequiredFieldValidator ID="serverPortRequired" runat="server" ControlToValidate="txtServerPort" ValidationGroup="setup"
                Display="Dynamic" Text="Port is required." CssClass="failureNotification" />
            <asp:RegularExpressionValidator ID="PortValidator" runat="server" ControlToValidate="txtServerPort" ValidationGroup="setup"
                ValidationExpression="^\d{1,5}$" Display="Dynamic" Text="Port must be a number." CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblEndPoint" runat="server" Text="Agent End Point" />:</td>
        <td>
            <asp:TextBox ID="txtEndPoint" runat="server" MaxLength="100" />
            <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender6" runat="server" TargetControlID="txtEndPoint" WatermarkText="End point" />
        </td>
    </tr>
</table>
<asp:Panel ID="Panel1" runat="server">
    <asp:Button ID="btnSetup" runat="server" Text="Save" ValidationGroup="setup" OnClick="btnSetup_Click" />
</asp:Panel>
</asp:Content>
