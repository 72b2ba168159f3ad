<%@ Page Language="C#" MasterPageFile="~/RFID/SiteRFID.Master" AutoEventWireup="true" CodeBehind="frmUserAssetMgmt.aspx.cs"
    Inherits="ObraTra.RFID.frmUserAssetMgmt" %>

<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="User Assets" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<h3><asp:Localize ID="Localize2" runat="server" Text="Find users" /></h3>
<table>
    <tr>
        <td><asp:Label ID="lblSelectedAssetInUserView" runat="server" Text="Asset name:" AssociatedControlID="txtSelectedAssetInUserView" /></td>
        <td><asp:TextBox ID="txtSelectedAssetInUserView" runat="server" /></td>
        <td><asp:Button ID="btnShowUserForAsset" runat="server" Text="Show Users Of Asset" OnClick="btnShowUserForAsset_Click" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblUserID" runat="server" Text="User ID:" AssociatedControlID="txtFindUserID" /></td>
        <td><asp:TextBox ID="txtFindUserID" runat="server" /></td>
        <td>
            <asp:Button ID="btnFindUser" runat="server" Text="Find" OnClick="btnFindUser_Click" />
            <asp:Button ID="btnShowAllUser" runat="server" Text="Show All" OnClick="btnShowAllUser_Click" />
        </td>
    </tr>
</table>
<asp:GridView ID="UserGridView" runat="server" AutoGenerateColumns="False" DataSourceID="dsUserView" EmptyDataText="No user.">
    <Columns>
        <asp:BoundField DataField="UserID" HeaderText="User ID" />
        <asp:BoundField DataField="FirstName" HeaderText="First Name" />
        <asp:BoundField DataField="LastName" HeaderText="Last Name" />
        <asp:BoundField DataField="Assets" HeaderText="Assets" />
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="dsUserView" runat="server" TypeName="ObraTra.RFID.frmUserAssetMgmt" SelectMethod="GetUserView" />
<h3><asp:Localize ID="Localize3" runat="server" Text="User and asset" /></h3>
<table>
    <tr>
        <td><asp:Label ID="lblUserID2" runat="server" Text="User ID:" AssociatedControlID="txtUserID2" /></td>
        <td><asp:TextBox ID="txtUserID2" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblSelectedAsset2" runat="server" Text="Asset name:" AssociatedControlID="txtSelectedAsset2" /></td>
        <td><asp:TextBox ID="txtSelectedAsset2" runat="server" /></td>
    </tr>
    <tr>
        <td></td>
        <td>
            <asp:Button ID="btnAssociateUserWithAsset" runat="server" Text="Associate" OnClick="btnAssociateUserWithAsset_Click" />
            <asp:Button ID="btnDisassociateUserWithAsset" runat="server" Text="Disassociate" OnClick="btnDisassociateUserWithAsset_Click" />
        </td>
    </tr>
</table>
</asp:Content>
