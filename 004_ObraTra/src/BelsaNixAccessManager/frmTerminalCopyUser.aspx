<%@ Page Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true" CodeBehind="frmTerminalCopyUser.aspx.cs"
    Inherits="ObraTra.BelsaNixAccessManager.frmTerminalCopyUser" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<asp:Localize ID="Localize1" runat="server" Text="Copy terminal users" Visible="false" />
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<h2><asp:Localize ID="Localize2" runat="server" Text="Copy Users Between Terminals" /></h2>
<table>
    <tr>
        <td><asp:Label ID="lblSourceTerminal" runat="server" Text="Source Terminal" />:</td>
        <td>
            <asp:DropDownList ID="ddlSourceTerminal" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSourceTerminal_SelectedIndexChanged" />
            <asp:RequiredFieldValidator ID="SourceTerminalRequired" runat="server" ControlToValidate="ddlSourceTerminal" ValidationGroup="copy"
                Display="Dynamic" Text="Source terminal is required." CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblDestinationTerminal" runat="server" Text="Destination Terminal" />:</td>
        <td>
            <asp:DropDownList ID="ddlDestinationTerminal" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDestinationTerminal_SelectedIndexChanged" />
            <asp:RequiredFieldValidator ID="DestinationTerminalRequired" runat="server" ControlToValidate="ddlDestinationTerminal" ValidationGroup="copy"
                Display="Dynamic" Text="Destination terminal is required." CssClass="failureNotification" />
        </td>
    </tr>
</table>
<asp:CheckBox ID="chkCopy" runat="server" /> <asp:Label ID="Label10" runat="server" Text="Overwrite: remove the destination terminal's users first" />
<h4><asp:Localize ID="Localize3" runat="server" Text="Source Terminal Users" /></h4>
<asp:GridView ID="gvTerminalUser" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceTerminalUser" CssClass="gridView"
    AllowPaging="True" PageSize="20" AllowSorting="True" OnSorting="gvTerminalUser_Sorting">
    <PagerStyle CssClass="gridPager" />
    <HeaderStyle CssClass="gridHeader" />
    <AlternatingRowStyle CssClass="gridAlterRow" />
    <Columns>
        <asp:BoundField DataField="UserID" HeaderText="User ID" SortExpression="UserID" />
        <asp:BoundField DataField="TerminalID" HeaderText="Terminal" SortExpression="TerminalID" />
        <asp:BoundField DataField="uniqueID" HeaderText="Terminal User No." SortExpression="uniqueID" />
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="objDataSourceTerminalUser" runat="server" TypeName="ObraTra.BelsaNixAccessManager.TerminalClass"
    SelectMethod="GetAllTerminalUserListByTerminalID" OnSelecting="objDataSourceTerminalUser_Selecting" OnSelected="objDataSourceTerminalUser_Selected" />
<h4><asp:Localize ID="Localize4" runat="server" Text="Destination Terminal Users" /></h4>
<asp:GridView ID="gvDestination" runat="server" AutoGenerateColumns="False" DataSourceID="ObjectDataSourceDestinationTerminalUser" CssClass="gridView"
    AllowPaging="True" PageSize="20" AllowSorting="True" OnSorting="gvDestination_Sorting">
    <PagerStyle CssClass="gridPager" />
    <HeaderStyle CssClass="gridHeader" />
    <AlternatingRowStyle CssClass="gridAlterRow" />
    <Columns>
        <asp:BoundField DataField="UserID" HeaderText="User ID" SortExpression="UserID" />
        <asp:BoundField DataField="TerminalID" HeaderText="Terminal" SortExpression="TerminalID" />
        <asp:BoundField DataField="uniqueID" HeaderText="Terminal User No." SortExpression="uniqueID" />
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="ObjectDataSourceDestinationTerminalUser" runat="server" TypeName="ObraTra.BelsaNixAccessManager.TerminalClass"
    SelectMethod="GetAllTerminalUserListByTerminalID" OnSelecting="ObjectDataSourceDestinationTerminalUser_Selecting" OnSelected="ObjectDataSourceDestinationTerminalUser_Selected" />
<asp:Label ID="lblDBSync" runat="server" Text="The destination terminal receives the users at its next synchronisation." />
<asp:Button ID="btnSubmit" runat="server" Text="Copy" ValidationGroup="copy" OnClick="btnSubmit_Click" />
</asp:Content>
