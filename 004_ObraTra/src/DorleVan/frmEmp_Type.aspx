<%@ Page Title="Employee Type" Language="C#" MasterPageFile="~/BelsaNixReport/Site-Report.Master" AutoEventWireup="true"
    CodeBehind="frmEmp_TypeCls.aspx.cs" Inherits="ObraTra.DorleVan.frmEmp_TypeCls" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2>Add/Edit/Delete Employee Type</h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<table>
    <tr>
        <td><asp:Label ID="lblEmployeeType" runat="server" Text="Employee Type" AssociatedControlID="txtEmployeeType" />:</td>
        <td>
            <asp:TextBox ID="txtEmployeeType" runat="server" />
            <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender4" runat="server" TargetControlID="txtEmployeeType" WatermarkText="Employee type" />
            <asp:RequiredFieldValidator ID="EmployeeTypeRequired" runat="server" ControlToValidate="txtEmployeeType" ValidationGroup="AddType"
                ErrorMessage="Employee type is required." Text="*" CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblDescription" runat="server" Text="Description" AssociatedControlID="txtDescription" />:</td>
        <td>
            <asp:TextBox ID="txtDescription" runat="server" />
            <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtDescription" WatermarkText="Description" />
            <asp:RequiredFieldValidator ID="DescriptionRequired" runat="server" ControlToValidate="txtDescription" ValidationGroup="AddType"
                ErrorMessage="Description is required." Text="*" CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td></td>
        <td><asp:Button ID="btnAdd" runat="server" Text="Add" ValidationGroup="AddType" OnClick="btnAdd_Click" /></td>
    </tr>
</table>
<%-- Column 0 holds the ID (hidden by gvType_RowCreated); no DataKeyNames, the delete ID comes from lblTypeID. --%>
<asp:GridView ID="gvType" runat="server" AutoGenerateColumns="false" DataSourceID="objDataSourceType"
    OnRowDeleting="gvType_RowDeleting" OnRowCreated="gvType_RowCreated" EmptyDataText="No employee type">
    <Columns>
        <asp:TemplateField HeaderText="ID">
            <ItemTemplate><asp:Label ID="lblTypeID" runat="server" Text='<%# Eval("EmpTypeID") %>' /></ItemTemplate>
            <EditItemTemplate><asp:Label ID="lblTypeID" runat="server" Text='<%# Bind("EmpTypeID") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="EmpTypeName" HeaderText="Employee Type" />
        <asp:BoundField DataField="EmpTypeDesc" HeaderText="Description" />
        <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" CausesValidation="false" />
    </Columns>
</asp:GridView>
<%-- pError is declared so that Mono resolves UpdateEmployeeType by its parameter count before Updating renames the grid's fields. --%>
<asp:ObjectDataSource ID="objDataSourceType" runat="server" TypeName="ObraTra.DorleVan.EmpTypeClass"
    SelectMethod="GetAllEmpType" UpdateMethod="UpdateEmployeeType" DeleteMethod="DeleteEmployeeType"
    OnSelecting="objDataSourceType_Selecting" OnSelected="objDataSourceType_Selected"
    OnUpdating="objDataSourceType_Updating" OnUpdated="objDataSourceType_Updated"
    OnDeleting="objDataSourceType_Deleting" OnDeleted="objDataSourceType_Deleted">
    <UpdateParameters>
        <asp:Parameter Name="pError" />
    </UpdateParameters>
    <DeleteParameters>
        <asp:Parameter Name="pTypeID" Type="Int32" />
        <asp:Parameter Name="pError" />
    </DeleteParameters>
</asp:ObjectDataSource>
<%-- Delete confirmation for a type still linked to employees (shown by gvType_RowDeleting). --%>
<asp:Button ID="btnShowPopup" runat="server" Style="display: none" CausesValidation="false" />
<cc1:ModalPopupExtender ID="mdlPopup" runat="server" TargetControlID="btnShowPopup" PopupControlID="pnlPopup" />
<asp:Panel ID="pnlPopup" runat="server" CssClass="modalPopup">
    <asp:Label ID="Label1" runat="server" Text="Delete Employee Type" Font-Bold="true" /><br />
    <asp:Label ID="Label2" runat="server" Text="Employees are linked to this employee type. Do you still want to delete it?" /><br />
    <asp:Button ID="btnYes" runat="server" Text="Yes" CausesValidation="false" OnClick="btnYes_Click" />
    <asp:Button ID="btnNo" runat="server" Text="No" CausesValidation="false" OnClick="btnNo_Click" />
</asp:Panel>
</asp:Content>
