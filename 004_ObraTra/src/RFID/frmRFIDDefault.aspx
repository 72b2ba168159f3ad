<%@ Page Language="C#" MasterPageFile="~/RFID/SiteRFID.Master" AutoEventWireup="true" CodeBehind="frmRFIDDefault.aspx.cs"
    Inherits="ObraTra.RFID.frmRFIDDefault" %>

<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="RFID" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<table class="defaultIcons">
    <tr><th colspan="4" align="left"><asp:Localize ID="Localize2" runat="server" Text="Setup" /></th></tr>
    <tr><td colspan="4"><asp:Localize ID="Localize3" runat="server" Text="Zones, the access points (RFID readers) in them, tags and the assets they are fixed to." /></td></tr>
    <tr>
        <td><asp:ImageButton ID="imgButtonZone" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Zones" PostBackUrl="~/RFID/frmZoneMgmt.aspx" CausesValidation="false" /></td>
        <td><asp:ImageButton ID="imgButtonAccessPoint" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Access Points" PostBackUrl="~/RFID/frmAccessPointMgmt.aspx" CausesValidation="false" /></td>
        <td><asp:ImageButton ID="imgButtonTag" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Tags" PostBackUrl="~/RFID/frmTagMgmt.aspx" CausesValidation="false" /></td>
        <td><asp:ImageButton ID="imgButtonAsset" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Assets" PostBackUrl="~/RFID/frmAssetMgmt.aspx" CausesValidation="false" /></td>
    </tr>
    <tr>
        <td><asp:Localize ID="Localize4" runat="server" Text="Zones" /></td>
        <td><asp:Localize ID="Localize5" runat="server" Text="Access Points" /></td>
        <td><asp:Localize ID="Localize6" runat="server" Text="Tags" /></td>
        <td><asp:Localize ID="Localize7" runat="server" Text="Assets" /></td>
    </tr>
    <tr><th colspan="4" align="left"><asp:Localize ID="Localize8" runat="server" Text="Users &amp; Alerts" /></th></tr>
    <tr><td colspan="4"><asp:Localize ID="Localize9" runat="server" Text="Who holds which asset, the alert rules and the real-time alert panel." /></td></tr>
    <tr>
        <td><asp:ImageButton ID="imgButtonUserAsset" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="User Assets" PostBackUrl="~/RFID/frmUserAssetMgmt.aspx" CausesValidation="false" /></td>
        <td><asp:ImageButton ID="imgButtonAlertRule" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Alert Rules" PostBackUrl="~/RFID/frmAlertRuleMgmt.aspx" CausesValidation="false" /></td>
        <td><asp:ImageButton ID="imgButtonAlert" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Alert Panel" PostBackUrl="~/RFID/frmAlert.aspx" CausesValidation="false" /></td>
    </tr>
    <tr>
        <td><asp:Localize ID="Localize10" runat="server" Text="User Assets" /></td>
        <td><asp:Localize ID="Localize11" runat="server" Text="Alert Rules" /></td>
        <td><asp:Localize ID="Localize12" runat="server" Text="Alert Panel" /></td>
    </tr>
</table>
</asp:Content>
