<%@ Page Language="C#" MasterPageFile="~/RFID/SiteRFID.Master" AutoEventWireup="true" CodeBehind="frmAccessPointMgmt.aspx.cs"
    Inherits="ObraTra.RFID.frmAccessPointMgmt" %>

<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="Access Points" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<h3><asp:Localize ID="Localize2" runat="server" Text="Register an access point" /></h3>
<table>
    <tr>
        <td><asp:Label ID="lblUnregMacAddress" runat="server" Text="Unregistered MAC address:" AssociatedControlID="ddlUnregMacAddress" /></td>
        <td>
            <asp:DropDownList ID="ddlUnregMacAddress" runat="server" DataSourceID="dsUnregAP" DataTextField="MacAddress" DataValueField="MacAddress" />
            <asp:ObjectDataSource ID="dsUnregAP" runat="server" TypeName="ObraTra.RFID.frmAccessPointMgmt" SelectMethod="GetAllUnregAccessPoints" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblAccessPointName" runat="server" Text="Access point name:" AssociatedControlID="txtAccessPointName" /></td>
        <td><asp:TextBox ID="txtAccessPointName" runat="server" MaxLength="50" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="Label1" runat="server" Text="Zone:" AssociatedControlID="ddlZoneName2" /></td>
        <td>
            <asp:DropDownList ID="ddlZoneName2" runat="server" DataSourceID="dsZoneName2" DataTextField="Name" DataValueField="ZoneID" />
            <asp:ObjectDataSource ID="dsZoneName2" runat="server" TypeName="ObraTra.RFID.frmAccessPointMgmt" SelectMethod="GetAllZones" />
        </td>
    </tr>
    <tr><td></td><td><asp:Button ID="btnRegisterAccessPoint" runat="server" Text="Register" OnClick="btnRegisterAccessPoint_Click" /></td></tr>
</table>
<h3><asp:Localize ID="Localize3" runat="server" Text="Registered access points" /></h3>
<table>
    <tr>
        <td><asp:Label ID="lblZoneName" runat="server" Text="Zone:" AssociatedControlID="ddlZoneName" /></td>
        <td colspan="3">
            <asp:DropDownList ID="ddlZoneName" runat="server" DataSourceID="dsZone" DataTextField="Name" DataValueField="ZoneID" AppendDataBoundItems="true">
                <asp:ListItem Text="" Value="" />
            </asp:DropDownList>
            <asp:ObjectDataSource ID="dsZone" runat="server" TypeName="ObraTra.RFID.frmAccessPointMgmt" SelectMethod="GetAllZones" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblRegAccessPoint" runat="server" Text="Access point:" AssociatedControlID="ddlRegAccessPoint" /></td>
        <td>
            <asp:DropDownList ID="ddlRegAccessPoint" runat="server" DataSourceID="dsRegAP" DataTextField="Name" DataValueField="MacAddress"
                AutoPostBack="true" OnSelectedIndexChanged="ddlRegAccessPoint_SelectedIndexChanged" OnDataBound="ddlRegAccessPoint_DataBound" />
            <asp:ObjectDataSource ID="dsRegAP" runat="server" TypeName="ObraTra.RFID.frmAccessPointMgmt" SelectMethod="GetAllRegAccessPoints" />
        </td>
        <td colspan="2"><asp:CheckBox ID="chkEnabled" runat="server" Text="Enabled" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblHardwareVersion" runat="server" Text="Hardware version:" AssociatedControlID="txtHardwareVersion" /></td>
        <td><asp:TextBox ID="txtHardwareVersion" runat="server" ReadOnly="true" /></td>
        <td><asp:Label ID="lblIPAddress" runat="server" Text="IP address:" AssociatedControlID="txtIPAddress" /></td>
        <td><asp:TextBox ID="txtIPAddress" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblFirmwareVersion" runat="server" Text="Firmware version:" AssociatedControlID="txtFirmwareVersion" /></td>
        <td><asp:TextBox ID="txtFirmwareVersion" runat="server" ReadOnly="true" /></td>
        <td><asp:Label ID="lblSubnetMask" runat="server" Text="Subnet mask:" AssociatedControlID="txtSubnetMask" /></td>
        <td><asp:TextBox ID="txtSubnetMask" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblProtocolVersion" runat="server" Text="Protocol version:" AssociatedControlID="txtProtocolVersion" /></td>
        <td><asp:TextBox ID="txtProtocolVersion" runat="server" ReadOnly="true" /></td>
        <td><asp:Label ID="lblGateway" runat="server" Text="Gateway:" AssociatedControlID="txtGateway" /></td>
        <td><asp:TextBox ID="txtGateway" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblLastOnlineTime" runat="server" Text="Last online:" AssociatedControlID="txtLastOnlineTime" /></td>
        <td><asp:TextBox ID="txtLastOnlineTime" runat="server" ReadOnly="true" /></td>
        <td><asp:Label ID="lblServerIP" runat="server" Text="Server IP:" AssociatedControlID="txtServerIP" /></td>
        <td><asp:TextBox ID="txtServerIP" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblAntenna" runat="server" Text="Antennas:" /></td>
        <td colspan="3"><asp:CheckBox ID="chkDirectional" runat="server" Text="Directional" AutoPostBack="true" OnCheckedChanged="chkDirectional_CheckedChanged" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblInsideRoom" runat="server" Text="Inside the room:" /></td>
        <td>
            <asp:DropDownList ID="ddlInsideRoomAnt" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlInsideRoomAnt_SelectedIndexChanged">
                <asp:ListItem Text="Antenna 1" Value="1" />
                <asp:ListItem Text="Antenna 2" Value="2" />
            </asp:DropDownList>
        </td>
        <td><asp:Label ID="lblOutsideRoom" runat="server" Text="Outside the room:" /></td>
        <td><asp:Label ID="lblOutsideRoomAnt" runat="server" Text="Antenna 2" /></td>
    </tr>
    <tr><td></td><td colspan="3"><asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" /></td></tr>
</table>
</asp:Content>
