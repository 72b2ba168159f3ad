<%@ Page Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true" CodeBehind="frmDepartment.aspx.cs"
    Inherits="ObraTra.BelsaNixAccessManager.frmDepartment" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize13" runat="server" Text="Departments" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<fieldset>
    <legend><asp:Localize ID="Localize1" runat="server" Text="New Department" /></legend>
    <table>
        <tr>
            <td><asp:Label ID="lblDepartmentName" runat="server" Text="Department Name" />:</td>
            <td>
                <asp:TextBox ID="txtDepartmentName" runat="server" MaxLength="50" ValidationGroup="detail" />
                <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender4" runat="server" TargetControlID="txtDepartmentName" />
            </td>
            <td><asp:RequiredFieldValidator ID="DepartmentNameRequired" runat="server" ControlToValidate="txtDepartmentName" ValidationGroup="detail"
                Display="Dynamic" Text="Department name is required." CssClass="failureNotification" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblDescription" runat="server" Text="Description" />:</td>
            <td>
                <asp:TextBox ID="txtDescription" runat="server" MaxLength="100" ValidationGroup="detail" />
                <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtDescription" />
            </td>
            <td><asp:RequiredFieldValidator ID="DepartmentDescriptionRequired" runat="server" ControlToValidate="txtDescription" ValidationGroup="detail"
                Display="Dynamic" Text="Description is required." CssClass="failureNotification" /></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="btnAdd" runat="server" Text="Add" ValidationGroup="detail" OnClick="btnAdd_Click" /></td>
            <td></td>
        </tr>
    </table>
</fieldset>
<asp:GridView ID="gvDepartment" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceDepartment" CssClass="gridView"
    AllowPaging="True" PageSize="20" AllowSorting="True" OnSorting="gvDepartment_Sorting" OnRowCreated="gvDepartment_RowCreated"
    OnRowDataBound="gvDepartment_RowDataBound" OnRowUpdating="gvDepartment_RowUpdating" OnRowDeleting="gvDepartment_RowDeleting">
    <PagerStyle CssClass="gridPager" />
    <HeaderStyle CssClass="gridHeader" />
    <AlternatingRowStyle CssClass="gridAlterRow" />
    <Columns>
        <asp:TemplateField HeaderText="ID" SortExpression="DepartmentID">
            <ItemTemplate><asp:Label ID="lblDepartmentID" runat="server" Text='<%# Eval("DepartmentID") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Department Name" SortExpression="DepartmentName">
            <ItemTemplate><asp:Label ID="lblDepartmentName" runat="server" Text='<%# Eval("DepartmentName") %>' /></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="gvEditDepartmentName" runat="server" MaxLength="50" Text='<%# Eval("DepartmentName") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Description" SortExpression="DepartmentDesc">
            <ItemTemplate><asp:Label ID="lblDescription" runat="server" Text='<%# Eval("DepartmentDesc") %>' /></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="gvEditDescription" runat="server" MaxLength="100" Text='<%# Eval("DepartmentDesc") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <ItemTemplate>
                <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" CausesValidation="false" Text="Edit" />
                <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" CausesValidation="false" Text="Delete"
                    OnClientClick="return confirm('Localize(msg)');" />
            </ItemTemplate>
            <EditItemTemplate>
                <asp:LinkButton ID="lbtnUpdate" runat="server" CommandName="Update" CausesValidation="false" Text="Save" />
                <asp:LinkButton ID="lbtnCancel" runat="server" CommandName="Cancel" CausesValidation="false" Text="Cancel" />
            </EditItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="objDataSourceDepartment" runat="server" TypeName="ObraTra.BelsaNixAccessManager.DepartmentClass"
    SelectMethod="GetAllDepartment" UpdateMethod="UpdateDepartment" DeleteMethod="DeleteDepartment"
    OnSelecting="objDataSourceDepartment_Selecting" OnSelected="objDataSourceDepartment_Selected"
    OnUpdating="objDataSourceDepartment_Updating" OnUpdated="objDataSourceDepartment_Updated"
    OnDeleting="objDataSourceDepartment_Deleting" OnDeleted="objDataSourceDepartment_Deleted">
    <UpdateParameters>
        <asp:Parameter Name="pDepartmentID" Type="Int32" />
        <asp:Parameter Name="pDepartmentName" Type="String" />
        <asp:Parameter Name="pDescription" Type="String" />
        <asp:Parameter Name="pError" Type="Object" />
    </UpdateParameters>
    <DeleteParameters>
        <asp:Parameter Name="pDepartmentID" Type="Int32" />
        <asp:Parameter Name="pError" Type="Object" />
    </DeleteParameters>
</asp:ObjectDataSource>
</asp:Content>
