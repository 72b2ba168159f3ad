<%@ Page Title="Assign Permission" Language="C#" MasterPageFile="~/Account/SiteAccount.Master" AutoEventWireup="true" CodeBehind="AssignPermission.aspx.cs" Inherits="ObraTra.Account.AssignPermission" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc1" %>
<asp:Content ID="BodyContent" runat="server" ContentPlaceHolderID="SubMainContent">
    <h2><asp:Localize ID="Localize1" runat="server" Text="Assign Permission" /></h2>
    <uc1:MessageController ID="ucMessageBox" runat="server" Visible="false" />
    <%-- Cell 0 (account ID, hidden by gvAccount_RowCreated) and cell 1 are read when an account is selected. --%>
    <asp:GridView ID="gvAccount" runat="server" DataSourceID="objDataSourceAccount" AutoGenerateColumns="false"
        AllowPaging="true" PageSize="20" OnRowCreated="gvAccount_RowCreated" OnSelectedIndexChanged="gvAccount_SelectedIndexChanged">
        <SelectedRowStyle Font-Bold="true" />
        <Columns>
            <asp:BoundField DataField="AccountID" HeaderText="ID" />
            <asp:BoundField DataField="AccountLogin" HeaderText="Login" />
            <asp:BoundField DataField="AccountName" HeaderText="Name" />
            <asp:BoundField DataField="DepartmentName" HeaderText="Department" />
            <asp:TemplateField HeaderText="Administrator">
                <ItemTemplate><asp:CheckBox ID="chkGVAdmin" runat="server" Enabled="false" Checked='<%# Eval("Admin").ToString() == "1" %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:CommandField ShowSelectButton="true" SelectText="Permissions" />
        </Columns>
    </asp:GridView>
    <asp:ObjectDataSource ID="objDataSourceAccount" runat="server" TypeName="ObraTra.Account.ControlClass" SelectMethod="GetAccount"
        OnSelecting="objDataSourceAccount_Selecting" OnSelected="objDataSourceAccount_Selected" />

    <%-- Shown once an account is selected. In each permission grid cells 0 to 2 (ID, group, order) are
         hidden; a row with order 0 is its group's header. --%>
    <div id="permissionPanel" runat="server">
        <h3><asp:Label ID="lblDisplayPermission" runat="server" /></h3>
        <asp:TabContainer ID="tbContainerPermission" runat="server" ActiveTabIndex="0">
            <asp:TabPanel ID="tbPanel1" runat="server" HeaderText="Access Manager">
                <ContentTemplate>
                <div id="GridViewDIVAccessManager" runat="server">
                    <asp:GridView ID="gvPermissionsAccessManager" runat="server" DataSourceID="objDataSourcePermissionAccessManager" AutoGenerateColumns="false" Width="100%"
                        OnRowCreated="gvPermissionsAccessManager_RowCreated" OnRowDataBound="gvPermissionsAccessManager_RowDataBound">
                        <Columns>
                            <asp:BoundField DataField="PermissionID" HeaderText="ID" />
                            <asp:BoundField DataField="PermissionGroupID" HeaderText="Group" />
                            <asp:BoundField DataField="PermissionOrder" HeaderText="Order" />
                            <asp:BoundField DataField="PermissionName" HeaderText="Permission" />
                            <asp:TemplateField HeaderText="Allow">
                                <ItemTemplate><asp:CheckBox ID="chkAllow" runat="server" /></ItemTemplate>
                            </asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </div>
                </ContentTemplate>
            </asp:TabPanel>
            <asp:TabPanel ID="TabPanel2" runat="server" HeaderText="Report">
                <ContentTemplate>
                <div id="GridViewDIVReport" runat="server">
                    <asp:GridView ID="gvPermissionsReport" runat="server" DataSourceID="objDataSourcePermissionReport" AutoGenerateColumns="false" Width="100%"
                        OnRowCreated="gvPermissionsReport_RowCreated" OnRowDataBound="gvPermissionsReport_RowDataBound">
                        <Columns>
                            <asp:BoundField DataField="PermissionID" HeaderText="ID" />
                            <asp:BoundField DataField="PermissionGroupID" HeaderText="Group" />
                            <asp:BoundField DataField="PermissionOrder" HeaderText="Order" />
                            <asp:BoundField DataField="PermissionName" HeaderText="Permission" />
                            <asp:TemplateField HeaderText="Allow">
                                <ItemTemplate><asp:CheckBox ID="chkAllow" runat="server" /></ItemTemplate>
                            </asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </div>
                </ContentTemplate>
            </asp:TabPanel>
            <asp:TabPanel ID="TabPanel3" runat="server" HeaderText="Control Panel">
                <ContentTemplate>
                <div id="GridViewDIVControlPanel" runat="server">
                    <asp:GridView ID="gvPermissionsControlPanel" runat="server" DataSourceID="objDataSourcePermissionControlPanel" AutoGenerateColumns="false" Width="100%"
                        OnRowCreated="gvPermissionsControlPanel_RowCreated" OnRowDataBound="gvPermissionsControlPanel_RowDataBound">
                        <Columns>
                            <asp:BoundField DataField="PermissionID" HeaderText="ID" />
                            <asp:BoundField DataField="PermissionGroupID" HeaderText="Group" />
                            <asp:BoundField DataField="PermissionOrder" HeaderText="Order" />
                            <asp:BoundField DataField="PermissionName" HeaderText="Permission" />
                            <asp:TemplateField HeaderText="Allow">
                                <ItemTemplate><asp:CheckBox ID="chkAllow" runat="server" /></ItemTemplate>
                            </asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </div>
                </ContentTemplate>
            </asp:TabPanel>
        </asp:TabContainer>
        <asp:Button ID="btnApply" runat="server" Text="Apply" OnClick="btnApply_Click" />
    </div>
    <%-- The application name and the error object are set by the Selecting handlers. --%>
    <asp:ObjectDataSource ID="objDataSourcePermissionControlPanel" runat="server" TypeName="ObraTra.Account.ControlClass" SelectMethod="GetAllPermissionByApplicationName"
        OnSelecting="objDataSourcePermissionControlPanel_Selecting" OnSelected="objDataSourcePermissionControlPanel_Selected" />
    <asp:ObjectDataSource ID="objDataSourcePermissionAccessManager" runat="server" TypeName="ObraTra.Account.ControlClass" SelectMethod="GetAllPermissionByApplicationName"
        OnSelecting="objDataSourcePermissionAccessManager_Selecting" OnSelected="objDataSourcePermissionAccessManager_Selected" />
    <asp:ObjectDataSource ID="objDataSourcePermissionReport" runat="server" TypeName="ObraTra.Account.ControlClass" SelectMethod="GetAllPermissionByApplicationName"
        OnSelecting="objDataSourcePermissionReport_Selecting" OnSelected="objDataSourcePermissionReport_Selected" />
</asp:Content>
