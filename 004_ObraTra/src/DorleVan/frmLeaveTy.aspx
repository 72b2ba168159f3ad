<%@ Page Title="Leave Type" Language="C#" MasterPageFile="~/BelsaNixReport/Site-Report.Master" AutoEventWireup="true"
    CodeBehind="LeaveTypeFile.aspx.cs" Inherits="ObraTra.DorleVan.frmLeaveTyCls" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2>Add/Edit/Delete Leave Type</h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<table>
    <tr>
        <td><asp:Label ID="lblLeaveType" runat="server" Text="Leave Type" AssociatedControlID="txtLeaveType" />:</td>
        <td>
            <asp:TextBox ID="txtLeaveType" runat="server" />
            <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender4" runat="server" TargetControlID="txtLeaveType" WatermarkText="Leave type" />
            <asp:RequiredFieldValidator ID="LeaveTypeRequired" runat="server" ControlToValidate="txtLeaveType" ValidationGroup="AddLeaveType"
                ErrorMessage="Leave type is required." Text="*" CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblDescription" runat="server" Text="Description" AssociatedControlID="txtDescription" />:</td>
        <td>
            <asp:TextBox ID="txtDescription" runat="server" />
            <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtDescription" WatermarkText="Description" />
            <asp:RequiredFieldValidator ID="DescriptionRequired" runat="server" ControlToValidate="txtDescription" ValidationGroup="AddLeaveType"
                ErrorMessage="Description is required." Text="*" CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td></td>
        <td><asp:Button ID="btnAdd" runat="server" Text="Add" ValidationGroup="AddLeaveType" OnClick="btnAdd_Click" /></td>
    </tr>
</table>
<%-- Column 0 holds the ID (hidden by gvLeave_RowCreated); no DataKeyNames, the delete ID comes from lblLeaveID. --%>
<asp:GridView ID="gvLeave" runat="server" AutoGenerateColumns="false" DataSourceID="objDataSourceLeave"
    OnRowDeleting="gvLeave_RowDeleting" OnRowCreated="gvLeave_RowCreated" EmptyDataText="No leave type">
    <Columns>
        <asp:TemplateField HeaderText="ID">
            <ItemTemplate><asp:Label ID="lblLeaveID" runat="server" Text='<%# Eval("Leave_TypeID") %>' /></ItemTemplate>
            <EditItemTemplate><asp:Label ID="lblLeaveID" runat="server" Text='<%# Bind("Leave_TypeID") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="Leave_Type" HeaderText="Leave Type" />
        <asp:BoundField DataField="Description" HeaderText="Description" />
        <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" CausesValidation="false" />
    </Columns>
</asp:GridView>
<%-- pError is declared so that Mono resolves UpdateLeaveType by its parameter count before Updating renames the grid's fields. --%>
<asp:ObjectDataSource ID="objDataSourceLeave" runat="server" TypeName="ObraTra.DorleVan.LeaveClass"
    SelectMethod="GetAllLeaveType" UpdateMethod="UpdateLeaveType" DeleteMethod="DeleteLeaveType"
    OnSelecting="objDataSourceLeave_Selecting" OnSelected="objDataSourceLeave_Selected"
    OnUpdating="objDataSourceLeave_Updating" OnUpdated="objDataSourceLeave_Updated"
    OnDeleting="objDataSourceLeave_Deleting" OnDeleted="objDataSourceLeave_Deleted">
    <UpdateParameters>
        <asp:Parameter Name="pError" />
    </UpdateParameters>
    <DeleteParameters>
        <asp:Parameter Name="pTypeID" Type="Int32" />
        <asp:Parameter Name="pError" />
    </DeleteParameters>
</asp:ObjectDataSource>
</asp:Content>
