<%@ Page Language="C#" MasterPageFile="~/RFID/SiteRFID.Master" AutoEventWireup="true" CodeBehind="frmAssetMgmt.aspx.cs"
    Inherits="ObraTra.RFID.frmAssetMgmt" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="Assets" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<h3><asp:Localize ID="Localize2" runat="server" Text="Add an asset" /></h3>
<table>
    <tr>
        <td><asp:Label ID="lblNewAssetName" runat="server" Text="Asset name:" AssociatedControlID="txtNewAssetName" /></td>
        <td><asp:TextBox ID="txtNewAssetName" runat="server" MaxLength="50" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblNewAssetDesc" runat="server" Text="Description:" AssociatedControlID="txtNewAssetDesc" /></td>
        <td><asp:TextBox ID="txtNewAssetDesc" runat="server" MaxLength="200" /></td>
    </tr>
    <tr><td></td><td><asp:Button ID="btnAddAsset" runat="server" Text="Add Asset" OnClick="btnAddAsset_Click" /></td></tr>
</table>
<h3><asp:Localize ID="Localize3" runat="server" Text="Find assets" /></h3>
<asp:Label ID="lblFindAsset" runat="server" Text="Asset name:" AssociatedControlID="txtFindAssetName" />
<asp:TextBox ID="txtFindAssetName" runat="server" />
<asp:Button ID="btnFindAsset" runat="server" Text="Find" OnClick="btnFindAsset_Click" />
<asp:Button ID="btnShowAllAsset" runat="server" Text="Show All" OnClick="btnShowAllAsset_Click" />
<asp:GridView ID="AssetGridView" runat="server" AutoGenerateColumns="False" DataSourceID="dsAssetView"
    OnSelectedIndexChanging="AssetGridView_SelectedIndexChanging" OnRowUpdating="AssetGridView_RowUpdating" OnRowUpdated="AssetGridView_RowUpdated"
    OnRowDeleting="AssetGridView_RowDeleting" OnRowDeleted="AssetGridView_RowDeleted" EmptyDataText="No asset.">
    <Columns>
        <asp:BoundField DataField="AssetID" HeaderText="ID" ReadOnly="true" />
        <asp:BoundField DataField="Name" HeaderText="Name" />
        <asp:BoundField DataField="Description" HeaderText="Description" />
        <asp:CheckBoxField DataField="Active" HeaderText="Active" ReadOnly="true" />
        <asp:BoundField DataField="Tag" HeaderText="Tag" ReadOnly="true" />
        <asp:BoundField DataField="Users" HeaderText="Users" ReadOnly="true" />
        <asp:CommandField ShowSelectButton="true" SelectText="Details" ShowEditButton="true" ShowDeleteButton="true" />
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="dsAssetView" runat="server" TypeName="ObraTra.RFID.frmAssetMgmt" SelectMethod="GetAssetView"
    UpdateMethod="UpdateAsset" DeleteMethod="DeleteAsset">
    <UpdateParameters>
        <asp:Parameter Name="Name" Type="String" />
        <asp:Parameter Name="Description" Type="String" />
    </UpdateParameters>
    <DeleteParameters>
        <asp:Parameter Name="assetID" Type="Int32" />
    </DeleteParameters>
</asp:ObjectDataSource>
<h3><asp:Localize ID="Localize4" runat="server" Text="Asset and tag" /></h3>
<table>
    <tr>
        <td><asp:Label ID="lblSelectedAsset" runat="server" Text="Asset name:" AssociatedControlID="txtSelectedAsset" /></td>
        <td><asp:TextBox ID="txtSelectedAsset" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblSelectedTag" runat="server" Text="Tag name:" AssociatedControlID="txtSelectedTag" /></td>
        <td><asp:TextBox ID="txtSelectedTag" runat="server" /></td>
    </tr>
    <tr>
        <td></td>
        <td>
            <asp:Button ID="btnAssociateAssetWithTag" runat="server" Text="Associate" OnClick="btnAssociateAssetWithTag_Click" />
            <asp:Button ID="btnDisassociateAssetWithTag" runat="server" Text="Disassociate" OnClick="btnDisassociateAssetWithTag_Click" />
        </td>
    </tr>
</table>
<asp:Button ID="btnHidden" runat="server" Text="" Style="display: none" />
<cc1:ModalPopupExtender ID="mdlPopup" runat="server" TargetControlID="btnHidden" PopupControlID="pnlPopup" BackgroundCssClass="modalBackground" />
<asp:Panel ID="pnlPopup" runat="server" CssClass="modalPopup" Style="display: none">
    <uc:MessageController ID="PopupMessageController" runat="server" Visible="false" />
    <table>
        <tr>
            <td><asp:Label ID="lblPopAssetID" runat="server" Text="ID:" AssociatedControlID="txtPopAssetID" /></td>
            <td><asp:TextBox ID="txtPopAssetID" runat="server" ReadOnly="true" /></td>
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
            <td><asp:Label ID="lblPopActive" runat="server" Text="Active:" AssociatedControlID="chkPopActive" /></td>
            <td><asp:CheckBox ID="chkPopActive" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblPopTag" runat="server" Text="Tag:" AssociatedControlID="ddlPopTag" /></td>
            <td><asp:DropDownList ID="ddlPopTag" runat="server" /></td>
        </tr>
    </table>
    <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Panel>
</asp:Content>
