<%@ Page Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true" CodeBehind="frmEditAccessRight.aspx.cs"
    Inherits="ObraTra.BelsaNixAccessManager.frmEditAccessRight" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<asp:Localize ID="Localize1" runat="server" Text="View and edit access rights" Visible="false" />
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<h2><asp:Localize ID="Localize2" runat="server" Text="View/Edit Access Rights" /></h2>
<asp:Label ID="lblSearchGroupName" runat="server" Text="Group" />: <asp:DropDownList ID="ddlGroupName" runat="server" />
<asp:Label ID="lblSearchTerminal" runat="server" Text="Terminal" />: <asp:DropDownList ID="ddlTerminal" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="Search" CausesValidation="false" OnClick="btnSearch_Click" />
<asp:GridView ID="gvAccessRight" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceAccessRight" CssClass="gridView"
    AllowPaging="True" PageSize="20" AllowSorting="True" OnSorting="gvAccessRight_Sorting" OnRowCreated="gvAccessRight_RowCreated"
    OnRowDataBound="gvAccessRight_RowDataBound" OnRowDeleting="gvAccessRight_RowDeleting">
    <PagerStyle CssClass="gridPager" />
    <HeaderStyle CssClass="gridHeader" />
    <AlternatingRowStyle CssClass="gridAlterRow" />
    <Columns>
        <asp:TemplateField HeaderText="Access ID">
            <ItemTemplate><asp:Label ID="lblAccessID" runat="server" Text='<%# Eval("AccessID") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Group ID">
            <ItemTemplate><asp:Label ID="lblGroupID" runat="server" Text='<%# Eval("GroupID") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Access Right" SortExpression="AccessRightName">
            <ItemTemplate><asp:Label ID="lblRightName" runat="server" Text='<%# Eval("AccessRightName") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Department" SortExpression="DepartmentName">
            <ItemTemplate><asp:Label ID="lblDepartmentName" runat="server" Text='<%# CheckNullObject(Eval("GroupMap.DepartmentMap"), "DepartmentName") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Group" SortExpression="GroupName">
            <ItemTemplate><asp:Label ID="lblGroupName" runat="server" Text='<%# CheckNullObject(Eval("GroupMap"), "GroupName") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Terminal" SortExpression="TerminalSN">
            <ItemTemplate><asp:Label ID="lblTerminalSN" runat="server" Text='<%# Eval("TerminalSN") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Quick Access" SortExpression="QuickAccess">
            <ItemTemplate><%# ConvertBoolean((bool)Eval("QuickAccess")) %></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <ItemTemplate>
                <asp:HyperLink ID="hyperUpdate" runat="server" Text="Edit" />
                <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" CausesValidation="false" Text="Delete"
                    OnClientClick="return confirm('Localize(msg)');" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="objDataSourceAccessRight" runat="server" TypeName="ObraTra.BelsaNixAccessManager.GroupClass"
    SelectMethod="GetAccessRightBySearchOption" DeleteMethod="DeleteAccessRight"
    OnSelecting="objDataSourceAccessRight_Selecting" OnSelected="objDataSourceAccessRight_Selected"
    OnDeleting="objDataSourceAccessRight_Deleting" OnDeleted="objDataSourceAccessRight_Deleted">
    <DeleteParameters>
        <asp:Parameter Name="pAccessID" Type="Int32" />
        <asp:Parameter Name="pGroupID" Type="Int32" />
        <asp:Parameter Name="pTerminalID" Type="String" />
        <asp:Parameter Name="pError" Type="Object" />
    </DeleteParameters>
</asp:ObjectDataSource>
</asp:Content>
