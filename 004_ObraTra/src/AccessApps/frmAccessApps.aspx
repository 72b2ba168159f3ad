<%@ Page Title="Applications" Language="C#" MasterPageFile="~/SiteMaster.master" AutoEventWireup="true" CodeBehind="frmAccessApps.aspx.cs" Inherits="ObraTra.AccessApps.frmAccessApps" %>
<%-- The companion applications; they run from the applications page of the SLApps part. --%>
<asp:Content ID="HeaderContent" runat="server" ContentPlaceHolderID="HeadContent">
</asp:Content>
<asp:Content ID="BodyContent" runat="server" ContentPlaceHolderID="MainContent">
    <h2><asp:Localize ID="LocTitle" runat="server" Text="Applications" /></h2>
    <p><asp:Localize ID="LocSLMsg" runat="server" Text="The applications below need a browser that runs them." /></p>
    <h3><asp:Localize ID="LocAMSApp" runat="server" Text="Access Management applications" /></h3>
    <p>
        <asp:ImageButton ID="imgButShiftManager" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Shift Manager" CssClass="icon" OnClick="imgButShiftReport_Click" /> Shift Manager
    </p>
    <h3><asp:Localize ID="locMiniAMS" runat="server" Text="Mini applications" /></h3>
    <p>
        <asp:ImageButton ID="imgButInOutSorterApp" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="In/Out Sorter" CssClass="icon"
            OnClientClick="window.open('/SLApps/AMS_Access_Apps.aspx'); return false;" /> In/Out Sorter
        <asp:ImageButton ID="imgRealTimeLogApp" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Real Time Log" CssClass="icon"
            OnClientClick="window.open('/SLApps/AMS_Access_Apps.aspx'); return false;" /> Real Time Log
        <asp:ImageButton ID="imgAddUserToTerm" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Add User To Terminal" CssClass="icon"
            OnClientClick="window.open('/SLApps/AMS_Access_Apps.aspx'); return false;" /> Add User To Terminal
    </p>
</asp:Content>
