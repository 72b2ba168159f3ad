<%@ Page Title="Employee Leave" Language="C#" MasterPageFile="~/BelsaNixReport/Site-Report.Master" AutoEventWireup="true"
    CodeBehind="frmEmp_Leave.aspx.cs" Inherits="ObraTra.DorleVan.frmEmp_LeaveCls" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2>Add Employee Leave</h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<table>
    <tr>
        <td><asp:Label ID="lblUserID" runat="server" Text="User ID" AssociatedControlID="ddlUserID" />:</td>
        <td>
            <asp:DropDownList ID="ddlUserID" runat="server" OnDataBound="ddlUserID_DataBound" />
            <asp:RequiredFieldValidator ID="UserIDRequired" runat="server" ControlToValidate="ddlUserID" ValidationGroup="AddLeave"
                ErrorMessage="User ID is required." Text="*" CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblFromDate" runat="server" Text="From Date" AssociatedControlID="txtFromDate" />:</td>
        <td>
            <asp:TextBox ID="txtFromDate" runat="server" />
            <cc1:CalendarExtender ID="CalendarExtenderFromDate" runat="server" TargetControlID="txtFromDate" Format="yyyy-MM-dd" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblToDate" runat="server" Text="To Date" AssociatedControlID="txtToDate" />:</td>
        <td>
            <asp:TextBox ID="txtToDate" runat="server" />
            <cc1:CalendarExtender ID="CalendarExtenderToDate" runat="server" TargetControlID="txtToDate" Format="yyyy-MM-dd" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblLeaveType" runat="server" Text="Leave Type" AssociatedControlID="ddlLeaveType" />:</td>
        <td>
            <asp:DropDownList ID="ddlLeaveType" runat="server" OnDataBound="ddlLeaveType_DataBound" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlLeaveType" ValidationGroup="AddLeave"
                ErrorMessage="Leave type is required." Text="*" CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td></td>
        <td><asp:Button ID="btnAdd" runat="server" Text="Add" ValidationGroup="AddLeave" OnClick="btnAdd_Click" /></td>
    </tr>
</table>
<%-- The leave date must stay in column 3: gvEmployee_RowDataBound reads lblLeaveDate from Cells[3]. --%>
<asp:GridView ID="gvEmployee" runat="server" AutoGenerateColumns="false" DataSourceID="objDataSourceEmployeeLeave"
    AllowPaging="true" PageSize="20" OnRowDataBound="gvEmployee_RowDataBound" EmptyDataText="No employee leave">
    <Columns>
        <asp:BoundField DataField="User_ID" HeaderText="User ID" />
        <asp:BoundField DataField="EmpNo" HeaderText="Employee No" />
        <asp:BoundField DataField="User_FirstName" HeaderText="First Name" />
        <asp:TemplateField HeaderText="Leave Date">
            <ItemTemplate><asp:Label ID="lblLeaveDate" runat="server" Text='<%# Eval("Leave_Date") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="LeaveTypeName" HeaderText="Leave Type" />
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="objDataSourceEmployeeLeave" runat="server" TypeName="ObraTra.DorleVan.LeaveClass"
    SelectMethod="GetAllEmployeeLeave" OnSelecting="objDataSourceEmployeeLeave_Selecting" OnSelected="objDataSourceEmployeeLeave_Selected" />
<%-- Shown by btnAdd_Click when leave already exists in the date range; the code sets lblMessage and the buttons' visibility. --%>
<asp:Button ID="btnShowPopup" runat="server" Style="display: none" CausesValidation="false" />
<cc1:ModalPopupExtender ID="mdlPopup" runat="server" TargetControlID="btnShowPopup" PopupControlID="pnlPopup" />
<asp:Panel ID="pnlPopup" runat="server" CssClass="modalPopup">
    <asp:Label ID="Label1" runat="server" Text="Employee Leave Duplicates" Font-Bold="true" /><br />
    <asp:Label ID="lblMessage" runat="server" /><br />
    <asp:Button ID="btnYes" runat="server" Text="Yes" CausesValidation="false" OnClick="btnYes_Click" />
    <asp:Button ID="btnNo" runat="server" Text="No" CausesValidation="false" OnClick="btnNo_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
</asp:Panel>
</asp:Content>
