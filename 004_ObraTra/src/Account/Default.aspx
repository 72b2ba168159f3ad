<%@ Page Title="Control Panel" Language="C#" MasterPageFile="~/Account/SiteAccount.Master" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="ObraTra.Account.Default" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc1" %>
<%-- Control panel home: one button for each page; the code disables those the operator has no right for. --%>
<asp:Content ID="BodyContent" runat="server" ContentPlaceHolderID="SubMainContent">
    <h2><asp:Localize ID="Localize8" runat="server" Text="Control Panel" /></h2>
    <uc1:MessageController ID="ucMessageBox" runat="server" Visible="false" />
    <fieldset>
        <legend><asp:Localize ID="Localize1" runat="server" Text="System Accounts" /></legend>
        <div class="cpItem"><asp:ImageButton ID="imgButtonRegister" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Register/Edit/Delete Account" CssClass="icon" OnClientClick="location.href='Register.aspx'; return false;" />
            <asp:Localize ID="Localize2" runat="server" Text="Register/Edit/Delete Account" /></div>
        <div class="cpItem"><asp:ImageButton ID="imgButtonChgPassword" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Change Password" CssClass="icon" OnClientClick="location.href='ChangePassword.aspx'; return false;" />
            <asp:Localize ID="Localize3" runat="server" Text="Change Password" /></div>
        <div class="cpItem"><asp:ImageButton ID="imgButtonPermission" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Assign Permission" CssClass="icon" OnClientClick="location.href='AssignPermission.aspx'; return false;" />
            <asp:Localize ID="Localize4" runat="server" Text="Assign Permission" /></div>
    </fieldset>
    <fieldset>
        <legend><asp:Localize ID="Localize5" runat="server" Text="System Configuration" /></legend>
        <div class="cpItem"><asp:ImageButton ID="imgButtonDBConfig" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Database Configuration" CssClass="icon" OnClientClick="location.href='DatabaseConfig.aspx'; return false;" />
            <asp:Localize ID="Localize6" runat="server" Text="Database Configuration" /></div>
        <div class="cpItem"><asp:ImageButton ID="imgButtonSystemUpdate" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="System Configuration" CssClass="icon" OnClientClick="location.href='SystemUpdate.aspx'; return false;" />
            <asp:Localize ID="Localize7" runat="server" Text="System Configuration" /></div>
        <div class="cpItem"><asp:ImageButton ID="imgButtonServerSetup" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Server Setup" CssClass="icon" OnClientClick="location.href='ServerSetup.aspx'; return false;" />
            <asp:Localize ID="Localize9" runat="server" Text="Server Setup" /></div>
        <div class="cpItem"><asp:ImageButton ID="imgButtonServerEdit" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Edit/Delete Server" CssClass="icon" OnClientClick="location.href='EditServerSetup.aspx'; return false;" />
            <asp:Localize ID="Localize10" runat="server" Text="Edit/Delete Server" /> <asp:Localize ID="Localize11" runat="server" Text="(Suite Only)" /></div>
    </fieldset>
    <fieldset>
        <legend><asp:Localize ID="Localize12" runat="server" Text="System Utils" /></legend>
        <asp:Localize ID="Localize13" runat="server" Text="" />
        <div class="cpItem"><asp:ImageButton ID="imgButtonAuditLog" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Audit Log" CssClass="icon" OnClientClick="location.href='AuditLogViewer.aspx'; return false;" />
            <asp:Localize ID="Localize14" runat="server" Text="Audit Log" /></div>
    </fieldset>
</asp:Content>
