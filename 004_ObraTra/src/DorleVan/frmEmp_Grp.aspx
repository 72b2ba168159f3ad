<%@ Page Title="Group Type" Language="C#" MasterPageFile="~/BelsaNixReport/Site-Report.Master" AutoEventWireup="true"
    CodeBehind="frmEmp_GrpCls.aspx.cs" Inherits="ObraTra.DorleVan.frmEmp_GrpCls" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2>Add/Edit/Delete Group Type</h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<table>
    <tr>
        <td><asp:Label ID="lblEmpGroupName" runat="server" Text="Group Type" AssociatedControlID="txtGroupName" />:</td>
        <td>
            <asp:TextBox ID="txtGroupName" runat="server" />
            <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender4" runat="server" TargetControlID="txtGroupName" WatermarkText="Group type" />
            <asp:RequiredFieldValidator ID="GroupNameRequired" runat="server" ControlToValidate="txtGroupName" ValidationGroup="AddGroup"
                ErrorMessage="Group type is required." Text="*" CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblDescription" runat="server" Text="Description" AssociatedControlID="txtDescription" />:</td>
        <td>
            <asp:TextBox ID="txtDescription" runat="server" />
            <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtDescription" WatermarkText="Description" />
            <asp:RequiredFieldValidator ID="DescriptionRequired" runat="server" ControlToValidate="txtDescription" ValidationGroup="AddGroup"
                ErrorMessage="Description is required." Text="*" CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td></td>
        <td><asp:Button ID="btnAdd" runat="server" Text="Add" ValidationGroup="AddGroup" OnClick="btnAdd_Click" /></td>
    </tr>
</table>
<%-- Column 0 holds the ID (hidden by gvGroup_RowCreated); no DataKeyNames, the delete ID comes from lblGroupID. --%>
<asp:GridView ID="gvGroup" runat="server" AutoGenerateColumns="false" DataSourceID="objDataSourceGroup"
    OnRowDeleting="gvGroup_RowDeleting" OnRowCreated="gvGroup_RowCreated" EmptyDataText="No group type">
    <Columns>
        <asp:TemplateField HeaderText="ID">
            <ItemTemplate><asp:Label ID="lblGroupID" runat="server" Text='<%# Eval("EmpGroup_ID") %>' /></ItemTemplate>
            <EditItemTemplate><asp:Label ID="lblGroupID" runat="server" Text='<%# Bind("EmpGroup_ID") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="Emp_Group" HeaderText="Group Type" />
        <asp:BoundField DataField="Emp_Grp_Desc" HeaderText="Description" />
        <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" CausesValidation="false" />
    </Columns>
</asp:GridView>
<%-- pError is declared so that Mono resolves UpdateGroup by its parameter count before Updating renames the grid's fields. --%>
<asp:ObjectDataSource ID="objDataSourceGroup" runat="server" TypeName="ObraTra.DorleVan.EmpGroupClass"
    SelectMethod="GetAllEmpGroup" UpdateMethod="UpdateGroup" DeleteMethod="DeleteGroup"
    OnSelecting="objDataSourceGroup_Selecting" OnSelected="objDataSourceGroup_Selected"
    OnUpdating="objDataSourceGroup_Updating" OnUpdated="objDataSourceGroup_Updated"
    OnDeleting="objDataSourceGroup_Deleting" OnDeleted="objDataSourceGroup_Deleted">
    <UpdateParameters>
        <asp:Parameter Name="pError" />
    </UpdateParameters>
    <DeleteParameters>
        <asp:Parameter Name="pGroupID" Type="Int32" />
        <asp:Parameter Name="pError" />
    </DeleteParameters>
</asp:ObjectDataSource>
<%-- Delete confirmation for a group still linked to employees (shown by gvGroup_RowDeleting). --%>
<asp:Button ID="btnShowPopup" runat="server" Style="display: none" CausesValidation="false" />
<cc1:ModalPopupExtender ID="mdlPopup" runat="server" TargetControlID="btnShowPopup" PopupControlID="pnlPopup" />
<asp:Panel ID="pnlPopup" runat="server" CssClass="modalPopup">
    <asp:Label ID="Label1" runat="server" Text="Delete Group Type" Font-Bold="true" /><br />
    <asp:Label ID="Label2" runat="server" Text="Employees are linked to this group type. Do you still want to delete it?" /><br />
    <asp:Button ID="btnYes" runat="server" Text="Yes" CausesValidation="false" OnClick="btnYes_Click" />
    <asp:Button ID="btnNo" runat="server" Text="No" CausesValidation="false" OnClick="btnNo_Click" />
</asp:Panel>
</asp:Content>
