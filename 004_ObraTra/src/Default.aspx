<%@ Page Title="Home" Language="C#" MasterPageFile="~/SiteMaster.master" AutoEventWireup="true" CodeBehind="_Default.aspx.cs" Inherits="ObraTra._Default" %>
<%-- Home page. Its load copies the control panel's files from data/ to the common folder when they
     are missing there, so it is the page to open first. --%>
<asp:Content ID="HeaderContent" runat="server" ContentPlaceHolderID="HeadContent">
</asp:Content>
<asp:Content ID="BodyContent" runat="server" ContentPlaceHolderID="MainContent">
    <h2><asp:Localize ID="Localize1" runat="server" Text="Welcome to Access Management" /></h2>
    <p><asp:Localize ID="Localize2" runat="server" Text="Access Management: users, departments, access groups and rights, triggers, terminals, event logs and reports." /></p>
    <p><asp:Localize ID="Localize3" runat="server" Text="Time Attendance: employees, shifts, leave, holidays and attendance reports." /></p>
    <p><asp:Localize ID="Localize4" runat="server" Text="Control Panel: operator accounts, permissions, system configuration and the audit log." /></p>
    <p><asp:Localize ID="Localize5" runat="server" Text="Choose a module from the menu above." /></p>
</asp:Content>
