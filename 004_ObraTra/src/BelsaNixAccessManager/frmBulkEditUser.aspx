<%@ Page Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true" CodeBehind="frmBulkEditUser.aspx.cs"
    Inherits="ObraTra.BelsaNixAccessManager.frmBulkEditUser" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<h2>Bulk Changes On Users</h2>
<asp:HiddenField ID="hdnValue" runat="server" Value="false" />
<fieldset>
    <legend>Search</legend>
    User ID: <asp:TextBox ID="txtUserID" runat="server" />
    <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender3" runat="server" TargetControlID="txtUserID" />
    Department: <asp:DropDownList ID="ddlDeptSearch" runat="server" />
    Group: <asp:DropDownList ID="ddlGroupSearch" runat="server" />
    <asp:Button ID="btnRefresh" runat="server" Text="Search / Undo Changes" CausesValidation="false" OnClick="btnRefresh_Click" />
</fieldset>
<fieldset>
    <legend>Changes to the selected users</legend>
    <table>
        <tr><td>Fingerprint security</td><td><asp:DropDownList ID="ddlFPSecurity" runat="server" /></td>
            <td><asp:Button ID="btnFPSecurity" runat="server" Text="Set" CausesValidation="false" OnClick="btnFPSecurity_Click" /></td></tr>
        <tr><td>Active</td><td><asp:RadioButtonList ID="optUserActive" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1" Text="Yes" Selected="True" /><asp:ListItem Value="0" Text="No" /></asp:RadioButtonList></td>
            <td><asp:Button ID="btnUserActive" runat="server" Text="Set" CausesValidation="false" OnClick="btnUserActive_Click" /></td></tr>
        <tr><td>Use fingerprint</td><td><asp:RadioButtonList ID="optFingerprint" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1" Text="Yes" Selected="True" /><asp:ListItem Value="0" Text="No" /></asp:RadioButtonList></td>
            <td><asp:Button ID="btnFingerprint" runat="server" Text="Set" CausesValidation="false" OnClick="btnFingerprint_Click" /></td></tr>
        <tr><td>Auto match</td><td><asp:RadioButtonList ID="optAutoMatch" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1" Text="Yes" Selected="True" /><asp:ListItem Value="0" Text="No" /></asp:RadioButtonList></td>
            <td><asp:Button ID="btnAutomatch" runat="server" Text="Set" CausesValidation="false" OnClick="btnAutomatch_Click" /></td></tr>
        <tr><td>Use password</td><td><asp:RadioButtonList ID="optPassword" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1" Text="Yes" Selected="True" /><asp:ListItem Value="0" Text="No" /></asp:RadioButtonList></td>
            <td><asp:Button ID="btnPassword" runat="server" Text="Set" CausesValidation="false" OnClick="btnPassword_Click" /></td></tr>
        <tr><td>Use smart card</td><td><asp:RadioButtonList ID="optSmartCard" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1" Text="Yes" Selected="True" /><asp:ListItem Value="0" Text="No" /></asp:RadioButtonList></td>
            <td><asp:Button ID="btnSmartCard" runat="server" Text="Set" CausesValidation="false" OnClick="btnSmartCard_Click" /></td></tr>
        <tr><td>Department</td><td><asp:DropDownList ID="ddlDepartment" runat="server" />
                <asp:CheckBox ID="chkReplaceDept" runat="server" Text="Replace existing departments" /></td>
            <td><asp:Button ID="btnDepartment" runat="server" Text="Set" CausesValidation="false" OnClick="btnDepartment_Click" /></td></tr>
        <tr><td>Access group</td><td><asp:DropDownList ID="ddlAccessGroups" runat="server" />
                <asp:CheckBox ID="chkReplaceAccessGroups" runat="server" Text="Replace existing groups" /></td>
            <td><asp:Button ID="btnAccessGroups" runat="server" Text="Set" CausesValidation="false" OnClick="btnAccessGroups_Click" /></td></tr>
    </table>
    <asp:Button ID="btnCommit" runat="server" Text="Commit Changes" CausesValidation="false" OnClick="btnCommit_Click" />
</fieldset>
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
        <asp:CheckBoxField DataField="Active" HeaderText="Active" SortExpression="Active" />
        <asp:CheckBoxField DataField="UseFP" HeaderText="Fingerprint" SortExpression="UseFP" />
        <asp:CheckBoxField DataField="AutoMatch" HeaderText="Auto Match" SortExpression="AutoMatch" />
        <asp:CheckBoxField DataField="UsePass" HeaderText="Password" SortExpression="UsePass" />
        <asp:CheckBoxField DataField="UseCard" HeaderText="Smart Card" SortExpression="UseCard" />
        <asp:TemplateField HeaderText="FP Security" SortExpression="FPLevel">
            <ItemTemplate><asp:Label ID="lblFPLevel" runat="server" Text='<%# Eval("FPLevel") %>' /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="objDataSourceUser" runat="server" TypeName="ObraTra.BelsaNixAccessManager.frmBulkEditUser"
    SelectMethod="GetAllUserList" OnSelecting="objDataSourceUser_Selecting" />
</asp:Content>
