<%@ Page Title="About" Language="C#" MasterPageFile="~/SiteMaster.master" AutoEventWireup="true" CodeBehind="About.aspx.cs" Inherits="ObraTra.About" %>
<asp:Content ID="HeaderContent" runat="server" ContentPlaceHolderID="HeadContent">
</asp:Content>
<asp:Content ID="BodyContent" runat="server" ContentPlaceHolderID="MainContent">
    <h2><asp:Localize ID="Localize1" runat="server" Text="About" /></h2>
    <asp:Image ID="imgLogo" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="" />
    <h3><asp:Localize ID="Localize2" runat="server" Text="Versions" /></h3>
    <table>
        <tr><td><asp:Localize ID="Localize3" runat="server" Text="Access Management web" /></td><td><asp:Label ID="lblAccessManager" runat="server" /></td></tr>
        <tr><td><asp:Localize ID="Localize8" runat="server" Text="Access core" /></td><td><asp:Label ID="lblAccessCore" runat="server" /></td></tr>
    </table>
    <h3><asp:Localize ID="Localize4" runat="server" Text="Server components" /></h3>
    <table>
        <tr><td><asp:Localize ID="Localize38" runat="server" Text="Access service" /></td><td><asp:Label ID="lblAccessService" runat="server" /></td></tr>
        <tr><td><asp:Localize ID="Localize39" runat="server" Text="Agent service" /></td><td><asp:Label ID="lblAGentService" runat="server" /></td></tr>
        <tr><td><asp:Localize ID="Localize40" runat="server" Text="Server access core" /></td><td><asp:Label ID="lblServerAccessCore" runat="server" /></td></tr>
        <tr><td><asp:Localize ID="Localize41" runat="server" Text="Web API" /></td><td><asp:Label ID="lblAPI" runat="server" /></td></tr>
        <tr><td><asp:Localize ID="Localize5" runat="server" Text="Web API core" /></td><td><asp:Label ID="lblAPICore" runat="server" /></td></tr>
    </table>
    <h3><asp:Localize ID="Localize14" runat="server" Text="Licence" /></h3>
    <table>
        <tr><td><asp:Localize ID="Localize6" runat="server" Text="Terminals licensed" /></td><td><asp:Label ID="lblTerminalCount" runat="server" /></td></tr>
        <tr><td><asp:Localize ID="Localize7" runat="server" Text="Licence expiry" /></td><td><asp:Label ID="lblExpDate" runat="server" /></td></tr>
    </table>
    <%-- Further captions the designer file declares; no text for them here. --%>
    <asp:Localize ID="Localize9" runat="server" />
    <asp:Localize ID="Localize10" runat="server" />
    <asp:Localize ID="Localize11" runat="server" />
    <asp:Localize ID="Localize12" runat="server" />
    <asp:Localize ID="Localize13" runat="server" />
    <asp:Localize ID="Localize15" runat="server" />
    <asp:Localize ID="Localize16" runat="server" />
    <asp:Localize ID="Localize17" runat="server" />
    <asp:Localize ID="Localize18" runat="server" />
    <asp:Localize ID="Localize19" runat="server" />
    <asp:Localize ID="Localize20" runat="server" />
    <asp:Localize ID="Localize21" runat="server" />
    <asp:Localize ID="Localize22" runat="server" />
    <asp:Localize ID="Localize23" runat="server" />
    <asp:Localize ID="Localize24" runat="server" />
    <asp:Localize ID="Localize25" runat="server" />
    <asp:Localize ID="Localize26" runat="server" />
    <asp:Localize ID="Localize27" runat="server" />
    <asp:Localize ID="Localize28" runat="server" />
    <asp:Localize ID="Localize29" runat="server" />
    <asp:Localize ID="Localize30" runat="server" />
    <asp:Localize ID="Localize31" runat="server" />
    <asp:Localize ID="Localize32" runat="server" />
    <asp:Localize ID="Localize33" runat="server" />
    <asp:Localize ID="Localize34" runat="server" />
    <asp:Localize ID="Localize35" runat="server" />
    <asp:Localize ID="Localize36" runat="server" />
    <asp:Localize ID="Localize37" runat="server" />
    <asp:Localize ID="Localize42" runat="server" />
    <asp:Localize ID="Localize43" runat="server" />
    <asp:Localize ID="Localize44" runat="server" />
    <asp:Localize ID="Localize45" runat="server" />
    <asp:Localize ID="Localize46" runat="server" />
    <asp:Localize ID="Localize47" runat="server" />
    <asp:Localize ID="Localize49" runat="server" />
</asp:Content>
