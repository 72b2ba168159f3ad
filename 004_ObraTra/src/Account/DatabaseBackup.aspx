<%@ Page Title="Database Backup" Language="C#" MasterPageFile="~/Account/SiteAccount.Master" AutoEventWireup="true" CodeBehind="DatabaseBackup.aspx.cs" Inherits="ObraTra.Account.DatabaseBackup" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc1" %>
<%-- The backup form; its code has no handler yet, so the button does nothing but post back. --%>
<asp:Content ID="BodyContent" runat="server" ContentPlaceHolderID="SubMainContent">
    <h2>Database Backup</h2>
    <uc1:MessageController ID="ucMessageBox" runat="server" Visible="false" />
    <table>
        <tr>
            <td><asp:Label ID="lblApplicationType" runat="server" Text="Application:" AssociatedControlID="ddlApplicationType" /></td>
            <td>
                <asp:DropDownList ID="ddlApplicationType" runat="server">
                    <asp:ListItem Value="" Text="" />
                    <asp:ListItem Value="1" Text="Access Manager" />
                    <asp:ListItem Value="2" Text="Report" />
                </asp:DropDownList>
                <asp:RequiredFieldValidator ID="ApplicationRequired" runat="server" ControlToValidate="ddlApplicationType"
                    ValidationGroup="Backup" Display="Dynamic" CssClass="failureNotification" Text="Application is required." />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="lblBackUpName" runat="server" Text="Backup name:" AssociatedControlID="txtBackupName" /></td>
            <td>
                <asp:TextBox ID="txtBackupName" runat="server" />
                <asp:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtBackupName" WatermarkText="Backup name" />
                <asp:RequiredFieldValidator ID="BackupName" runat="server" ControlToValidate="txtBackupName"
                    ValidationGroup="Backup" Display="Dynamic" CssClass="failureNotification" Text="Backup name is required." />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="lblBackUpTo" runat="server" Text="Back up to:" AssociatedControlID="txtBackupTo" /></td>
            <td>
                <asp:TextBox ID="txtBackupTo" runat="server" />
                <asp:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender2" runat="server" TargetControlID="txtBackupTo" WatermarkText="Folder on the server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtBackupTo"
                    ValidationGroup="Backup" Display="Dynamic" CssClass="failureNotification" Text="Folder is required." />
            </td>
        </tr>
        <tr>
            <td></td>
            <td>
                <asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal">
                    <asp:ListItem Value="0" Text="Now" Selected="True" />
                    <asp:ListItem Value="1" Text="Scheduled" />
                </asp:RadioButtonList>
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="lblStartDate" runat="server" Text="Start date:" AssociatedControlID="txtStartDate" /></td>
            <td>
                <asp:TextBox ID="txtStartDate" runat="server" />
                <asp:CalendarExtender ID="CalendarExtenderStartDate" runat="server" TargetControlID="txtStartDate" Format="yyyy-MM-dd" />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="Label1" runat="server" Text="Time:" AssociatedControlID="DropDownList2" /></td>
            <td>
                <asp:DropDownList ID="DropDownList2" runat="server">
                    <asp:ListItem Text="00:00" /><asp:ListItem Text="06:00" /><asp:ListItem Text="12:00" /><asp:ListItem Text="18:00" />
                </asp:DropDownList>
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="Label2" runat="server" Text="Repeat:" AssociatedControlID="DropDownList1" /></td>
            <td>
                <asp:DropDownList ID="DropDownList1" runat="server">
                    <asp:ListItem Text="Once" /><asp:ListItem Text="Daily" /><asp:ListItem Text="Weekly" />
                </asp:DropDownList>
            </td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="btnBackup" runat="server" Text="Back Up" ValidationGroup="Backup" /></td>
        </tr>
    </table>
</asp:Content>
