<%@ Page Title="Register Account" Language="C#" MasterPageFile="~/Account/SiteAccount.Master" AutoEventWireup="true" CodeBehind="Register.aspx.cs" Inherits="ObraTra.Account.Register" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc1" %>
<asp:Content ID="BodyContent" runat="server" ContentPlaceHolderID="SubMainContent">
    <h2><asp:Localize ID="Localize1" runat="server" Text="Register Account" /></h2>
    <uc1:MessageController ID="ucMessageBox" runat="server" Visible="false" />
    <table>
        <tr>
            <td><asp:Label ID="lblLoginID" runat="server" Text="Login:" AssociatedControlID="txtLoginID" /></td>
            <td>
                <asp:TextBox ID="txtLoginID" runat="server" MaxLength="15" ValidationGroup="Register" />
                <asp:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtLoginID" />
            </td>
            <td><asp:RequiredFieldValidator ID="LoginIDRequired" runat="server" ControlToValidate="txtLoginID"
                ValidationGroup="Register" Display="Dynamic" CssClass="failureNotification" Text="Login is required." /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblName" runat="server" Text="Name:" AssociatedControlID="txtName" /></td>
            <td>
                <asp:TextBox ID="txtName" runat="server" MaxLength="20" ValidationGroup="Register" />
                <asp:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender2" runat="server" TargetControlID="txtName" />
            </td>
            <td><asp:RequiredFieldValidator ID="NameRequired" runat="server" ControlToValidate="txtName"
                ValidationGroup="Register" Display="Dynamic" CssClass="failureNotification" Text="Name is required." /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblPassword" runat="server" Text="Password:" AssociatedControlID="txtPassword" /></td>
            <td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" MaxLength="10" ValidationGroup="Register" /></td>
            <td><asp:RequiredFieldValidator ID="PasswordRequired" runat="server" ControlToValidate="txtPassword"
                ValidationGroup="Register" Display="Dynamic" CssClass="failureNotification" Text="Password is required." /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblDepartment" runat="server" Text="Department:" AssociatedControlID="ddlDepartment" /></td>
            <td>
                <asp:DropDownList ID="ddlDepartment" runat="server" DataSourceID="dsDepartments" AppendDataBoundItems="true"
                    DataTextField="DepartmentName" DataValueField="DepartmentID">
                    <asp:ListItem Value="-1" Text="All Depts" />
                </asp:DropDownList>
                <asp:ObjectDataSource ID="dsDepartments" runat="server" TypeName="ObraTra.Account.ControlClass" SelectMethod="GetDepartments" />
            </td>
            <td></td>
        </tr>
        <tr>
            <td></td>
            <td>
                <asp:CheckBox ID="chkAdmin" runat="server" Text="Administrator" />
                <asp:CheckBox ID="chkActivate" runat="server" Text="Active" Checked="true" />
            </td>
            <td></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="btnSubmit" runat="server" Text="Create Account" ValidationGroup="Register" OnClick="btnSubmit_Click" /></td>
            <td></td>
        </tr>
    </table>

    <h3><asp:Localize ID="Localize2" runat="server" Text="Accounts" /></h3>
    <%-- Cells 0 to 2 (account ID, admin and active flags as stored) are hidden by gvAccount_RowCreated;
         they carry the values the update and delete read (the stored flags read-only: the grid's old values
         hold them, the new ones don't, so the update's parameters are UpdateAccount's). The stored password is not
         bound into the page: a blank password box keeps it. Delete asks first: Localize(...) is replaced
         with the "msg" resource when the page renders. --%>
    <asp:GridView ID="gvAccount" runat="server" DataSourceID="objDataSourceAccount" AutoGenerateColumns="false"
        AllowPaging="true" PageSize="20" OnRowCreated="gvAccount_RowCreated" OnRowUpdating="gvAccount_RowUpdating"
        OnRowDeleting="gvAccount_RowDeleting" OnPreRender="gvAccount_PreRender" OnRowDataBound="gvAccount_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="ID">
                <ItemTemplate><asp:Label ID="lblGVAccountID" runat="server" Text='<%# Bind("AccountID") %>' /></ItemTemplate>
                <EditItemTemplate><asp:Label ID="gvEditAccountID" runat="server" Text='<%# Bind("AccountID") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Admin" HeaderText="Admin" ReadOnly="true" />
            <asp:BoundField DataField="Activate" HeaderText="Active" ReadOnly="true" />
            <asp:TemplateField HeaderText="Password">
                <ItemTemplate>******</ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="gvEditAccountPassword" runat="server" MaxLength="10" Width="90px" /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Login">
                <ItemTemplate><asp:Label ID="lblGVLogin" runat="server" Text='<%# Bind("AccountLogin") %>' /></ItemTemplate>
                <EditItemTemplate><asp:Label ID="lblGVLogin" runat="server" Text='<%# Bind("AccountLogin") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Name">
                <ItemTemplate><asp:Label ID="lblGVName" runat="server" Text='<%# Eval("AccountName") %>' /></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="gvEditAccountName" runat="server" Text='<%# Bind("AccountName") %>' MaxLength="20" Width="120px" /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Department">
                <ItemTemplate><asp:Label ID="lblGVDept" runat="server" Text='<%# Eval("DepartmentName") %>' /></ItemTemplate>
                <EditItemTemplate>
                    <asp:DropDownList ID="gvEditDept" runat="server" AppendDataBoundItems="true">
                        <asp:ListItem Value="-1" Text="All Depts" />
                    </asp:DropDownList>
                </EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Administrator">
                <ItemTemplate><asp:CheckBox ID="chkGVAdmin" runat="server" Enabled="false" Checked='<%# Eval("Admin").ToString() == "1" %>' /></ItemTemplate>
                <EditItemTemplate><asp:CheckBox ID="gvEditAdmin" runat="server" Checked='<%# Eval("Admin").ToString() == "1" %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Active">
                <ItemTemplate><asp:CheckBox ID="chkGVActivate" runat="server" Enabled="false" Checked='<%# Eval("Activate").ToString() == "1" %>' /></ItemTemplate>
                <EditItemTemplate><asp:CheckBox ID="gvEditActivate" runat="server" Checked='<%# Eval("Activate").ToString() == "1" %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" Text="Edit" CausesValidation="false" />
                    <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false"
                        OnClientClick="return confirm('Localize(msg)');" />
                </ItemTemplate>
                <EditItemTemplate>
                    <asp:LinkButton ID="lbtnUpdate" runat="server" CommandName="Update" Text="Save" CausesValidation="false" />
                    <asp:LinkButton ID="lbtnCancel" runat="server" CommandName="Cancel" Text="Cancel" CausesValidation="false" />
                </EditItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:ObjectDataSource ID="objDataSourceAccount" runat="server" TypeName="ObraTra.Account.ControlClass"
        SelectMethod="GetAccount" UpdateMethod="UpdateAccount" DeleteMethod="DeleteAccount"
        OnSelecting="objDataSourceAccount_Selecting" OnSelected="objDataSourceAccount_Selected"
        OnUpdating="objDataSourceAccount_Updating" OnUpdated="objDataSourceAccount_Updated"
        OnDeleting="objDataSourceAccount_Deleting" OnDeleted="objDataSourceAccount_Deleted">
        <UpdateParameters>
            <asp:Parameter Name="pError" Type="Object" />
        </UpdateParameters>
        <DeleteParameters>
            <asp:Parameter Name="pAccountID" Type="Int32" />
            <asp:Parameter Name="pError" Type="Object" />
        </DeleteParameters>
    </asp:ObjectDataSource>
</asp:Content>
