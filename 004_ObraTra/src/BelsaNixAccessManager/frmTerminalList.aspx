<%@ Page Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true" CodeBehind="frmTerminalList.aspx.cs"
    Inherits="ObraTra.BelsaNixAccessManager.frmTerminalList" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<asp:Localize ID="Localize1" runat="server" Text="Terminal list" Visible="false" />
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<h2><asp:Localize ID="Localize2" runat="server" Text="Terminals" /></h2>
<asp:Label ID="Label7" runat="server" Text="Terminals:" /> <asp:Label ID="lblTermCount" runat="server" />
<asp:Button ID="btnRefresh" runat="server" Text="Refresh" CausesValidation="false" OnClick="btnRefresh_Click" />
<asp:GridView ID="gvTerminalList" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceTerminalList" DataKeyNames="TerminalID"
    CssClass="gridView" AllowPaging="True" PageSize="20" AllowSorting="True" OnSorting="gvTerminalList_Sorting"
    OnRowCreated="gvTerminalList_RowCreated" OnRowDataBound="gvTerminalList_RowDataBound" OnRowCommand="gvTerminalList_RowCommand">
    <PagerStyle CssClass="gridPager" />
    <HeaderStyle CssClass="gridHeader" />
    <AlternatingRowStyle CssClass="gridAlterRow" />
    <Columns>
        <asp:TemplateField HeaderText="ID">
            <ItemTemplate><asp:Label ID="lblTerminalID" runat="server" Text='<%# Eval("TerminalID") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Serial No." SortExpression="TerminalSN">
            <ItemTemplate><asp:Label ID="lblTerminalSN" runat="server" Text='<%# Eval("TerminalSN") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="TerminalName" HeaderText="Name" SortExpression="TerminalName" />
        <asp:TemplateField HeaderText="IP Address" SortExpression="TerminalIP">
            <ItemTemplate><asp:HyperLink ID="hlTerminalIP" runat="server" Target="_blank" Text='<%# Eval("TerminalIP") %>'
                NavigateUrl='<%# ConvertURL(Convert.ToString(Eval("TerminalIP"))) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="TerminalModel" HeaderText="Model" SortExpression="TerminalModel" />
        <asp:BoundField DataField="FirmwareVersion" HeaderText="Firmware" SortExpression="FirmwareVersion" />
        <asp:BoundField DataField="RegisteredUser" HeaderText="Users" SortExpression="RegisteredUser" />
        <asp:BoundField DataField="MaxUser" HeaderText="Max Users" SortExpression="MaxUser" />
        <asp:BoundField DataField="CurrentStatus" HeaderText="Status" SortExpression="CurrentStatus" />
        <asp:TemplateField HeaderText="Pending Sync" />
        <asp:TemplateField>
            <ItemTemplate><asp:LinkButton ID="lbtnDetails" runat="server" CommandName="Select2" CommandArgument='<%# Container.DisplayIndex %>' Text="Details" CausesValidation="false" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="objDataSourceTerminalList" runat="server" TypeName="ObraTra.BelsaNixAccessManager.TerminalClass"
    SelectMethod="GetTerminalsByDeptID" OnSelecting="objDataSourceTerminalList_Selecting" OnSelected="objDataSourceTerminalList_Selected" />
<asp:Button ID="btnShowPopup" runat="server" Style="display: none" CausesValidation="false" />
<cc1:ModalPopupExtender ID="mdlDetailsPopup" runat="server" TargetControlID="btnShowPopup" PopupControlID="pnlDetailsPopup" BackgroundCssClass="modalBackground" />
<asp:Panel ID="pnlDetailsPopup" runat="server" CssClass="modalPopup">
    <h3><asp:Label ID="lblDetailsPopupHeader" runat="server" Text="Terminal Details" /></h3>
    <uc:MessageController ID="PopupDetailsMessageController" runat="server" Visible="false" />
    <asp:DetailsView ID="dvTerminalDetails" runat="server" AutoGenerateRows="False" DataSourceID="objDataSourceTerminalDetails" CssClass="gridView">
        <Fields>
            <asp:BoundField DataField="TerminalID" HeaderText="Terminal ID" />
            <asp:BoundField DataField="TerminalSN" HeaderText="Serial No." />
            <asp:BoundField DataField="TerminalName" HeaderText="Name" />
            <asp:BoundField DataField="Description" HeaderText="Description" />
            <asp:BoundField DataField="TerminalIP" HeaderText="IP Address" />
            <asp:BoundField DataField="TerminalModel" HeaderText="Model" />
            <asp:BoundField DataField="TerminalType" HeaderText="Type" />
            <asp:BoundField DataField="FirmwareVersion" HeaderText="Firmware" />
            <asp:BoundField DataField="FAMVersion" HeaderText="FAM Version" />
            <asp:BoundField DataField="TerminalGroup" HeaderText="Terminal Group" />
            <asp:BoundField DataField="RegisteredUser" HeaderText="Registered Users" />
            <asp:BoundField DataField="MaxUser" HeaderText="Max Users" />
            <asp:BoundField DataField="MaxAutomatchUser" HeaderText="Max Auto-match Users" />
            <asp:BoundField DataField="CurrentStatus" HeaderText="Status" />
            <asp:BoundField DataField="last_update" HeaderText="Last Update" />
        </Fields>
    </asp:DetailsView>
    <asp:ObjectDataSource ID="objDataSourceTerminalDetails" runat="server" TypeName="ObraTra.BelsaNixAccessManager.TerminalClass"
        SelectMethod="GetTerminalByTerminalID" OnSelecting="objDataSourceTerminalDetails_Selecting" OnSelected="objDataSourceTerminalDetails_Selected" />
    <asp:Label ID="lblSyncRequest" runat="server" Text="Pending synchronisation requests" />
    <div id="GridViewDIVTerminalSyncData" runat="server">
        <asp:GridView ID="gvSyncData" runat="server" AutoGenerateColumns="False" DataSourceID="objectDataSourceTerminalSyncData" CssClass="gridView">
            <HeaderStyle CssClass="gridHeader" />
            <Columns>
                <asp:BoundField DataField="TerminalID" HeaderText="Terminal" />
                <asp:TemplateField HeaderText="Request">
                    <ItemTemplate><%# ConvertSyncType(Convert.ToInt32(Eval("syncType"))) %></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="SyncTime" HeaderText="Time" />
            </Columns>
        </asp:GridView>
    </div>
    <asp:Label ID="lblResyncStatus" runat="server" />
    <asp:ObjectDataSource ID="objectDataSourceTerminalSyncData" runat="server" TypeName="ObraTra.BelsaNixAccessManager.TerminalClass"
        SelectMethod="GetTerminalSyncData" OnSelecting="objectDataSourceTerminalSyncData_Selecting" OnSelected="objectDataSourceTerminalSyncData_Selected">
        <SelectParameters>
            <asp:Parameter Name="pTerminalID" Type="String" />
            <asp:Parameter Name="pError" Type="Object" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:Button ID="btnDetailsPopupResync" runat="server" Text="Resync Users" CausesValidation="false" OnClick="btnDetailsPopupResync_Click" />
    <asp:Button ID="btnShowmsgPopup" runat="server" Style="display: none" CausesValidation="false" />
    <cc1:ModalPopupExtender ID="mdlPopup" runat="server" TargetControlID="btnShowmsgPopup" PopupControlID="pnlPopup" BackgroundCssClass="modalBackground" />
    <asp:Panel ID="pnlPopup" runat="server" CssClass="modalPopup">
        <asp:Label ID="Label1" runat="server" Text="The terminal still has pending synchronisation requests." />
        <br />
        <asp:Label ID="Label2" runat="server" Text="Resync all users anyway?" />
        <br />
        <asp:Button ID="btnConfirm" runat="server" Text="Yes" CausesValidation="false" OnClick="btnConfirm_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="No" CausesValidation="false" OnClick="btnCancel_Click" />
    </asp:Panel>
    <asp:Button ID="btnDetailsPopupRefresh" runat="server" Text="Refresh" CausesValidation="false" OnClick="btnDetailsPopupRefresh_Click" />
    <asp:Button ID="btnDetailsPopupClose" runat="server" Text="Close" CausesValidation="false" OnClick="btnDetailsPopupClose_Click" />
</asp:Panel>
</asp:Content>
