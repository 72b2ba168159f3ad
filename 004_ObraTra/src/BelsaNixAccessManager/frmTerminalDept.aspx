<%@ Page Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true" CodeBehind="frmTerminalDept.aspx.cs"
    Inherits="ObraTra.BelsaNixAccessManager.frmTerminalDept" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="Terminal and Department Association" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<asp:GridView ID="TermDeptGridView" runat="server" AutoGenerateColumns="False" DataSourceID="dsTermDeptView" CssClass="gridView"
    AllowPaging="True" PageSize="20" OnRowDeleting="TermDeptGridView_RowDeleting" OnRowDeleted="TermDeptGridView_RowDeleted">
    <PagerStyle CssClass="gridPager" />
    <HeaderStyle CssClass="gridHeader" />
    <AlternatingRowStyle CssClass="gridAlterRow" />
    <Columns>
        <asp:BoundField DataField="TerminalDeptID" HeaderText="ID" />
        <asp:BoundField DataField="TerminalID" HeaderText="Terminal" />
        <asp:BoundField DataField="DepartmentName" HeaderText="Department" />
        <asp:TemplateField>
            <ItemTemplate><asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" CausesValidation="false" Text="Delete"
                OnClientClick="return confirm('Delete this association?');" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="dsTermDeptView" runat="server" TypeName="ObraTra.BelsaNixAccessManager.frmTerminalDept"
    SelectMethod="GetTermDeptView" DeleteMethod="DeleteTermDept">
    <DeleteParameters>
        <asp:Parameter Name="TerminalDeptID" Type="Int32" />
    </DeleteParameters>
</asp:ObjectDataSource>
<fieldset>
    <legend>New Association</legend>
    <asp:Label ID="lblTerminal" runat="server" Text="Terminal" />:
    <asp:DropDownList ID="ddlTerminal" runat="server" DataSourceID="dsTerminals" DataTextField="TerminalID" DataValueField="TerminalID" />
    <asp:ObjectDataSource ID="dsTerminals" runat="server" TypeName="ObraTra.BelsaNixAccessManager.frmTerminalDept" SelectMethod="GetTerminals" />
    <asp:Label ID="lblDept" runat="server" Text="Department" />:
    <asp:DropDownList ID="ddlDepartment" runat="server" DataSourceID="dsDept" DataTextField="DepartmentName" DataValueField="DepartmentID" />
    <asp:ObjectDataSource ID="dsDept" runat="server" TypeName="ObraTra.BelsaNixAccessManager.frmTerminalDept" SelectMethod="GetDepts" />
    <asp:Button ID="btnAssociateTerminalWithDept" runat="server" Text="Associate" OnClick="btnAssociateTerminalWithDept_Click" />
</fieldset>
</asp:Content>
