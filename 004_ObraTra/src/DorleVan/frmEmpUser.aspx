<%@ Page Title="Enter Employee Detail" Language="C#" MasterPageFile="~/BelsaNixReport/Site-Report.Master" AutoEventWireup="true"
    CodeBehind="frmEmpUser.aspx.cs" Inherits="ObraTra.DorleVan.frmEmpUserClass" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2>Enter Employee Detail</h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<table>
    <tr>
        <td><asp:Label ID="lblUserID" runat="server" Text="User ID" AssociatedControlID="ddlUserID" />:</td>
        <td>
            <asp:DropDownList ID="ddlUserID" runat="server" />
            <asp:RequiredFieldValidator ID="UserIDRequired" runat="server" ControlToValidate="ddlUserID"
                ErrorMessage="User ID is required." Text="*" CssClass="failureNotification" />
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
        <td><asp:Label ID="lblEmployeeType" runat="server" Text="Employee Type" AssociatedControlID="ddlEmpoyeeType" />:</td>
        <td><asp:DropDownList ID="ddlEmpoyeeType" runat="server" OnDataBound="ddlEmpoyeeType_DataBound" /></td>
    </tr>
    <tr>
        <td></td>
        <td><asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" /></td>
    </tr>
</table>
<asp:GridView ID="gvEmployee" runat="server" AutoGenerateColumns="false" DataSourceID="objDataSourceEmployee"
    AllowPaging="true" PageSize="20" EmptyDataText="No employee">
    <Columns>
        <asp:BoundField DataField="User_ID" HeaderText="User ID" />
        <asp:BoundField DataField="User_FullName" HeaderText="Name" />
        <asp:BoundField DataField="EmpNo" HeaderText="Employee No" />
        <asp:BoundField DataField="Emp_Group" HeaderText="Group Type" />
        <asp:BoundField DataField="EmpTp_Nm" HeaderText="Employee Type" />
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="objDataSourceEmployee" runat="server" TypeName="ObraTra.DorleVan.UserEmpClass"
    SelectMethod="GetAllEmployees" OnSelecting="objDataSourceEmployee_Selecting" OnSelected="objDataSourceEmployee_Selected" />
</asp:Content>
