<%@ Page Title="Assign Employee/Group Type" Language="C#" MasterPageFile="~/BelsaNixReport/Site-Report.Master" AutoEventWireup="true"
    CodeBehind="frmEmpGrpType.aspx.cs" Inherits="ObraTra.DorleVan.frmEmpGrpTypeClass" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Label ID="lblHeader" runat="server" Text="Assign Employee / Group Type" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<fieldset>
    <legend>Search</legend>
    <table>
        <tr>
            <td><asp:Label ID="lblFirstName" runat="server" Text="First Name" AssociatedControlID="txtFirstName" />:</td>
            <td>
                <asp:TextBox ID="txtFirstName" runat="server" />
                <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender2" runat="server" TargetControlID="txtFirstName" WatermarkText="First name" />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="lblEmployeeNo" runat="server" Text="Employee No" AssociatedControlID="txtEmployeeNo" />:</td>
            <td>
                <asp:TextBox ID="txtEmployeeNo" runat="server" />
                <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtEmployeeNo" WatermarkText="Employee number" />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="lblGroupType" runat="server" Text="Group Type" AssociatedControlID="ddlGroupType" />:</td>
            <td><asp:DropDownList ID="ddlGroupType" runat="server" OnDataBound="ddlGroupType_DataBound" /></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" /></td>
        </tr>
    </table>
</fieldset>
<%-- lblUserID in each row is the user that btnAssign_Click assigns when the row is ticked. --%>
<div id="GridViewDIVUser" runat="server">
    <asp:GridView ID="gvEmployee" runat="server" AutoGenerateColumns="false" DataSourceID="objDataSourceEmployee"
        AllowPaging="true" PageSize="20" EmptyDataText="No employee">
        <Columns>
            <asp:TemplateField>
                <HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate>
                <ItemTemplate><asp:CheckBox ID="chkGridview" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="User ID">
                <ItemTemplate><asp:Label ID="lblUserID" runat="server" Text='<%# Eval("User_ID") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="User_FullName" HeaderText="Name" />
            <asp:BoundField DataField="EmpNo" HeaderText="Employee No" />
            <asp:BoundField DataField="Emp_Group" HeaderText="Group Type" />
            <asp:BoundField DataField="EmpTp_Nm" HeaderText="Employee Type" />
        </Columns>
    </asp:GridView>
</div>
<asp:ObjectDataSource ID="objDataSourceEmployee" runat="server" TypeName="ObraTra.DorleVan.UserEmpClass"
    SelectMethod="GetEmployeesBySearchOptions" OnSelecting="objDataSourceEmployee_Selecting" OnSelected="objDataSourceEmployee_Selected" />
<table>
    <tr>
        <td><asp:Label ID="lblAssignGroupType" runat="server" Text="Assign Group Type" AssociatedControlID="ddlAssignGroupType" />:</td>
        <td><asp:DropDownList ID="ddlAssignGroupType" runat="server" OnDataBound="ddlAssignGroupType_DataBound" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblEmployeeType" runat="server" Text="Assign Employee Type" AssociatedControlID="ddlAssignEmpoyeeType" />:</td>
        <td><asp:DropDownList ID="ddlAssignEmpoyeeType" runat="server" OnDataBound="ddlAssignEmpoyeeType_DataBound" /></td>
    </tr>
    <tr>
        <td></td>
        <td><asp:Button ID="btnAssign" runat="server" Text="Assign" OnClick="btnAssign_Click" /></td>
    </tr>
</table>
</asp:Content>
