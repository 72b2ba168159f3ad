<%@ Page Language="C#" MasterPageFile="~/RFID/SiteRFID.Master" AutoEventWireup="true" CodeBehind="frmTagMgmt.aspx.cs"
    Inherits="ObraTra.RFID.frmTagMgmt" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="Tags" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<asp:Label ID="lblFindTagName" runat="server" Text="Tag name:" AssociatedControlID="txtFindTagName" />
<asp:TextBox ID="txtFindTagName" runat="server" />
<asp:Button ID="btnFindTagName" runat="server" Text="Find" OnClick="btnFindTagName_Click" />
<asp:Button ID="btnShowAll" runat="server" Text="Show All" OnClick="btnShowAllTag_Click" />
<asp:UpdatePanel ID="UpdatePanelTag" runat="server">
    <ContentTemplate>
        <asp:GridView ID="TagGridView" runat="server" AutoGenerateColumns="False" DataSourceID="dsTagView"
            OnSelectedIndexChanging="TagGridView_RowSelecting" OnSelectedIndexChanged="TagGridView_SelectedIndexChanged"
            OnRowDataBound="TagGridView_RowDataBound" OnRowEditing="TagGridView_RowEditing" OnRowCancelingEdit="TagGridView_RowCancelingEdit"
            OnRowUpdating="TagGridView_RowUpdating" OnRowUpdated="TagGridView_RowUpdated"
            OnRowDeleting="TagGridView_RowDeleting" OnRowDeleted="TagGridView_RowDeleted" EmptyDataText="No tag.">
            <Columns>
                <asp:BoundField DataField="TagNumber" HeaderText="Tag Number" ReadOnly="true" />
                <asp:BoundField DataField="Name" HeaderText="Name" />
                <asp:BoundField DataField="Description" HeaderText="Description" />
                <asp:BoundField DataField="Type" HeaderText="Type" ReadOnly="true" />
                <asp:CheckBoxField DataField="Enabled" HeaderText="Enabled" />
                <asp:BoundField DataField="Asset" HeaderText="Asset" />
                <asp:BoundField DataField="Time" HeaderText="Last Online" ReadOnly="true" />
                <asp:CommandField ShowSelectButton="true" SelectText="Details" ShowEditButton="true" ShowDeleteButton="true" />
            </Columns>
        </asp:GridView>
        <asp:Timer ID="TimerPollTag" runat="server" Interval="10000" OnTick="TimerTick" />
    </ContentTemplate>
    <Triggers>
        <%-- Row commands post the whole page: selecting a row opens the popup outside this panel. --%>
        <asp:PostBackTrigger ControlID="TagGridView" />
    </Triggers>
</asp:UpdatePanel>
<asp:ObjectDataSource ID="dsTagView" runat="server" TypeName="ObraTra.RFID.frmTagMgmt" SelectMethod="GetTagView"
    UpdateMethod="UpdateTag" DeleteMethod="DeleteTag">
    <UpdateParameters>
        <asp:Parameter Name="Name" Type="String" />
        <asp:Parameter Name="Description" Type="String" />
        <asp:Parameter Name="Enabled" Type="Boolean" />
        <asp:Parameter Name="Asset" Type="String" />
    </UpdateParameters>
    <DeleteParameters>
        <asp:Parameter Name="tagNumber" Type="Int32" />
    </DeleteParameters>
</asp:ObjectDataSource>
<asp:Button ID="btnHidden" runat="server" Text="" Style="display: none" />
<cc1:ModalPopupExtender ID="mdlPopup" runat="server" TargetControlID="btnHidden" PopupControlID="pnlPopup" BackgroundCssClass="modalBackground" />
<asp:Panel ID="pnlPopup" runat="server" CssClass="modalPopup" Style="display: none">
    <uc:MessageController ID="PopupMessageController" runat="server" Visible="false" />
    <table>
        <tr>
            <td><asp:Label ID="lblPopTagID" runat="server" Text="Tag number:" AssociatedControlID="txtPopTagID" /></td>
            <td><asp:TextBox ID="txtPopTagID" runat="server" ReadOnly="true" /></td>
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
            <td><asp:Label ID="lblPopType" runat="server" Text="Type:" AssociatedControlID="txtPopType" /></td>
            <td><asp:TextBox ID="txtPopType" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblPopEnabled" runat="server" Text="Enabled:" AssociatedControlID="chkPopEnabled" /></td>
            <td><asp:CheckBox ID="chkPopEnabled" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblPopAsset" runat="server" Text="Asset:" AssociatedControlID="ddlPopAsset" /></td>
            <td><asp:DropDownList ID="ddlPopAsset" runat="server" /></td>
        </tr>
    </table>
    <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Panel>
</asp:Content>
