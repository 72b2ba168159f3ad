<%@ Page Language="C#" MasterPageFile="~/RFID/SiteRFID.Master" AutoEventWireup="true" CodeBehind="frmZoneMgmt.aspx.cs"
    Inherits="ObraTra.RFID.frmZoneMgmt" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="Zones" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<h3><asp:Localize ID="Localize2" runat="server" Text="Add a zone" /></h3>
<table>
    <tr>
        <td><asp:Label ID="Label1" runat="server" Text="Zone name:" AssociatedControlID="txtZoneName" /></td>
        <td><asp:TextBox ID="txtZoneName" runat="server" MaxLength="50" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblZoneDesc" runat="server" Text="Description:" AssociatedControlID="txtZoneDesc" /></td>
        <td><asp:TextBox ID="txtZoneDesc" runat="server" MaxLength="200" /></td>
    </tr>
    <tr><td></td><td><asp:Button ID="btnAddNewZone" runat="server" Text="Add Zone" OnClick="btnAddNewZone_Click" /></td></tr>
</table>
<h3><asp:Localize ID="Localize3" runat="server" Text="Link a terminal to a zone" /></h3>
<table>
    <tr>
        <td><asp:Label ID="lblZoneName3" runat="server" Text="Zone:" AssociatedControlID="ddlAllZones" /></td>
        <td>
            <asp:DropDownList ID="ddlAllZones" runat="server" DataSourceID="dsAllZones" DataTextField="Name" DataValueField="ZoneID" AppendDataBoundItems="true">
                <asp:ListItem Text="" Value="" />
            </asp:DropDownList>
            <asp:ObjectDataSource ID="dsAllZones" runat="server" TypeName="ObraTra.RFID.frmZoneMgmt" SelectMethod="GetAllZones" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblTerminalID" runat="server" Text="Terminal:" AssociatedControlID="ddlTerminalID" /></td>
        <td>
            <asp:DropDownList ID="ddlTerminalID" runat="server" DataSourceID="dsTerminal" DataTextField="TerminalIDName" DataValueField="TerminalID" />
            <asp:ObjectDataSource ID="dsTerminal" runat="server" TypeName="ObraTra.RFID.frmZoneMgmt" SelectMethod="GetAllTerminals2" />
        </td>
    </tr>
    <tr><td></td><td><asp:Button ID="btnAddTerminal" runat="server" Text="Add Terminal" OnClick="btnAddTerminal_Click" /></td></tr>
</table>
<h3><asp:Localize ID="Localize4" runat="server" Text="Find zones" /></h3>
<asp:Label ID="lblFindZone" runat="server" Text="Zone name:" AssociatedControlID="txtFindZone" />
<asp:TextBox ID="txtFindZone" runat="server" />
<asp:Button ID="btnFindZone" runat="server" Text="Find" OnClick="btnFindZone_Click" />
<asp:Button ID="btnShowAllZones" runat="server" Text="Show All" OnClick="btnShowAllZones_Click" />
<asp:GridView ID="ZoneGridView" runat="server" AutoGenerateColumns="False" DataSourceID="dsZoneView"
    OnSelectedIndexChanging="ZoneGridView_RowSelecting" OnRowUpdating="ZoneGridView_RowUpdating" OnRowUpdated="ZoneGridView_RowUpdated"
    OnRowDeleting="ZoneGridView_RowDeleting" OnRowDeleted="ZoneGridView_RowDeleted" EmptyDataText="No zone.">
    <Columns>
        <asp:BoundField DataField="ZoneID" HeaderText="ID" ReadOnly="true" />
        <asp:BoundField DataField="Name" HeaderText="Name" />
        <asp:BoundField DataField="Description" HeaderText="Description" />
        <asp:BoundField DataField="TerminalID" HeaderText="Terminal" ReadOnly="true" />
        <asp:CommandField ShowSelectButton="true" SelectText="Details" ShowEditButton="true" ShowDeleteButton="true" />
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="dsZoneView" runat="server" TypeName="ObraTra.RFID.frmZoneMgmt" SelectMethod="GetZoneView"
    UpdateMethod="UpdateZone" DeleteMethod="DeleteZone">
    <UpdateParameters>
        <asp:Parameter Name="Name" Type="String" />
        <asp:Parameter Name="Description" Type="String" />
    </UpdateParameters>
    <DeleteParameters>
        <asp:Parameter Name="zoneID" Type="Int32" />
    </DeleteParameters>
</asp:ObjectDataSource>
<asp:Button ID="btnHidden" runat="server" Text="" Style="display: none" />
<cc1:ModalPopupExtender ID="mdlPopup" runat="server" TargetControlID="btnHidden" PopupControlID="pnlPopup" BackgroundCssClass="modalBackground" />
<asp:Panel ID="pnlPopup" runat="server" CssClass="modalPopup" Style="display: none">
    <uc:MessageController ID="PopupMessageController" runat="server" Visible="false" />
    <table>
        <tr>
            <td><asp:Label ID="lblPopZoneID" runat="server" Text="ID:" AssociatedControlID="txtPopZoneID" /></td>
            <td><asp:TextBox ID="txtPopZoneID" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblPopName" runat="server" Text="Name:" AssociatedControlID="txtPopName" /></td>
            <td><asp:TextBox ID="txtPopName" runat="server" MaxLength="50" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblPopDesc" runat="server" Text="Description:" AssociatedControlID="txtPopDesc" /></td>
            <td><asp:TextBox ID="txtPopDesc" runat="server" MaxLength="200" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblPopTerminal" runat="server" Text="Terminal:" AssociatedControlID="ddlPopTerminal" /></td>
            <td><asp:DropDownList ID="ddlPopTerminal" runat="server" /></td>
        </tr>
    </table>
    <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Panel>
</asp:Content>
