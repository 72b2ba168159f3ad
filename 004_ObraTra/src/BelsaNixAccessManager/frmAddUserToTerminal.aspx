<%@ Page Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true" CodeBehind="frmAddUserToTerminal.aspx.cs"
    Inherits="ObraTra.BelsaNixAccessManager.frmAddUserToTerminal" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize13" runat="server" Text="Add/Remove Users To Terminal" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<fieldset>
    <legend><asp:Localize ID="Localize1" runat="server" Text="Search Users" /></legend>
    <asp:Label ID="lblLastName" runat="server" Text="Last Name" />:
    <asp:TextBox ID="txtLastName" runat="server" />
    <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtLastName" />
    <asp:Label ID="lblFirstName" runat="server" Text="First Name" />:
    <asp:TextBox ID="txtFirstName" runat="server" />
    <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender2" runat="server" TargetControlID="txtFirstName" />
    <asp:Label ID="lblUserID" runat="server" Text="User ID" />:
    <asp:TextBox ID="txtUserID" runat="server" />
    <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender3" runat="server" TargetControlID="txtUserID" />
    <br />
    <asp:Label ID="lblDepartment" runat="server" Text="Department" />: <asp:DropDownList ID="ddlDepartment" runat="server" />
    <asp:Label ID="lblGroup" runat="server" Text="Group" />: <asp:DropDownList ID="ddlGroup" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="Search" CausesValidation="false" OnClick="btnSearch_Click" />
</fieldset>
<div id="GridViewDIVUser" runat="server">
    <asp:GridView ID="gvUser" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceUser" CssClass="gridView"
        AllowSorting="True" OnSorting="gvUser_Sorting" OnRowCreated="gvUser_RowCreated" OnRowDataBound="gvUser_RowDataBound">
        <PagerStyle CssClass="gridPager" />
        <HeaderStyle CssClass="gridHeader" />
        <AlternatingRowStyle CssClass="gridAlterRow" />
        <Columns>
            <asp:TemplateField>
                <HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate>
                <ItemTemplate><asp:CheckBox ID="chkGridview" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="ID">
                <ItemTemplate><asp:Label ID="lblUserID" runat="server" Text='<%# Eval("UserID") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="UserID" HeaderText="User ID" SortExpression="UserID" />
            <asp:BoundField DataField="LastName" HeaderText="Last Name" SortExpression="LastName" />
            <asp:BoundField DataField="FirstName" HeaderText="First Name" SortExpression="FirstName" />
        </Columns>
    </asp:GridView>
</div>
<asp:ObjectDataSource ID="objDataSourceUser" runat="server" TypeName="ObraTra.BelsaNixAccessManager.UserClass" SelectMethod="GetAllUser"
    OnSelecting="objDataSourceUser_Selecting" OnSelected="objDataSourceUser_Selected">
    <SelectParameters>
        <asp:Parameter Name="pSortExpression" Type="String" />
        <asp:Parameter Name="pSortDirection" Type="String" />
        <asp:Parameter Name="pLastName" Type="String" />
        <asp:Parameter Name="pFirstName" Type="String" />
        <asp:Parameter Name="pUserID" Type="String" />
        <asp:Parameter Name="pDepartmentID" />
        <asp:Parameter Name="pGroupID" />
        <asp:Parameter Name="pError" Type="Object" />
    </SelectParameters>
</asp:ObjectDataSource>
<asp:Localize ID="Localize2" runat="server" Text="Selected users:" />
<asp:Button ID="btnAddUser" runat="server" Text="Add To Terminal" ValidationGroup="terminal" OnClick="btnAdd_Click" />
<asp:Button ID="btnRemoveUser" runat="server" Text="Remove From Terminal" ValidationGroup="terminal" OnClick="btnRemoveUser_Click" />
<fieldset>
    <legend><asp:Localize ID="Localize3" runat="server" Text="Terminal Users" /></legend>
    <asp:Label ID="lblTerminal" runat="server" Text="Terminal" />:
    <asp:DropDownList ID="ddlTerminalList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTerminalList_SelectedIndexChanged" />
    <asp:RequiredFieldValidator ID="terminalRequired" runat="server" ControlToValidate="ddlTerminalList" ValidationGroup="terminal"
        Display="Dynamic" Text="Terminal is required." CssClass="failureNotification" />
    <div id="divGvTerminalUser" runat="server">
        <asp:GridView ID="gvTerminalUser" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceTerminalUser" CssClass="gridView"
            AllowSorting="True" OnSorting="gvTerminalUser_Sorting" OnRowDataBound="gvTerminalUser_RowDataBound">
            <PagerStyle CssClass="gridPager" />
            <HeaderStyle CssClass="gridHeader" />
            <AlternatingRowStyle CssClass="gridAlterRow" />
            <Columns>
                <asp:TemplateField>
                    <HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAllTerminal_CheckedChanged" /></HeaderTemplate>
                    <ItemTemplate><asp:CheckBox ID="chkGridview" runat="server" /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="User ID" SortExpression="UserID">
                    <ItemTemplate><asp:Label ID="lblUserID" runat="server" Text='<%# Eval("UserID") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="uniqueID" HeaderText="Terminal User No." SortExpression="uniqueID" />
            </Columns>
        </asp:GridView>
    </div>
    <asp:ObjectDataSource ID="objDataSourceTerminalUser" runat="server" TypeName="ObraTra.BelsaNixAccessManager.frmAddUserToTerminal"
        SelectMethod="GetTerminalUser" />
</fieldset>
<asp:Localize ID="Localize4" runat="server" Text="Commit the terminal's user list to the database:" />
<asp:Label ID="lblCommitTerminal" runat="server" />
<asp:Panel ID="Panel1" runat="server">
    <asp:Label ID="lblDBSync" runat="server" Text="The terminal receives the changes at its next synchronisation." />
    <asp:Button ID="btnCommit" runat="server" Text="Commit" ValidationGroup="terminal" OnClick="btnCommit_Click" />
</asp:Panel>
</asp:Content>
