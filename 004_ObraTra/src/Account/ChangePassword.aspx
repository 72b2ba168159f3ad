<%@ Page Title="Change Password" Language="C#" MasterPageFile="~/Account/SiteAccount.Master" AutoEventWireup="true" CodeBehind="ChangePassword.aspx.cs" Inherits="ObraTra.Account.ChangePassword" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc1" %>
<asp:Content ID="BodyContent" runat="server" ContentPlaceHolderID="SubMainContent">
    <h2><asp:Localize ID="Localize1" runat="server" Text="Change Password" /></h2>
    <uc1:MessageController ID="ucMessageBox" runat="server" Visible="false" />
    <p><asp:Localize ID="Localize2" runat="server" Text="A password has at most 10 characters." /></p>
    <table>
        <tr>
            <td><asp:Label ID="lblOldPassword" runat="server" Text="Old password:" AssociatedControlID="txtOldPassword" /></td>
            <td><asp:TextBox ID="txtOldPassword" runat="server" TextMode="Password" MaxLength="10" /></td>
            <td><asp:RequiredFieldValidator ID="OldPasswordRequired" runat="server" ControlToValidate="txtOldPassword"
                ValidationGroup="ChangePassword" Display="Dynamic" CssClass="failureNotification" Text="Old password is required." /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblNewPassword" runat="server" Text="New password:" AssociatedControlID="txtNewPassword" /></td>
            <td><asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password" MaxLength="10" /></td>
            <td><asp:RequiredFieldValidator ID="NewPasswordRequired" runat="server" ControlToValidate="txtNewPassword"
                ValidationGroup="ChangePassword" Display="Dynamic" CssClass="failureNotification" Text="New password is required." /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblConfirmPassword" runat="server" Text="Confirm new password:" AssociatedControlID="txtConfirmPassword" /></td>
            <td><asp:TextBox ID="txtConfirmPassword" runat="server" TextMode="Password" MaxLength="10" /></td>
            <td><asp:RequiredFieldValidator ID="ConfirmPasswordRequired" runat="server" ControlToValidate="txtConfirmPassword"
                ValidationGroup="ChangePassword" Display="Dynamic" CssClass="failureNotification" Text="Confirmation is required." /></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="btnChangePassword" runat="server" Text="Change Password" ValidationGroup="ChangePassword" OnClick="btnChangePassword_Click" /></td>
            <td></td>
        </tr>
    </table>
</asp:Content>
