<%@ Page Title="Activation Key" Language="C#" MasterPageFile="~/SiteNoLogin.Master" AutoEventWireup="true" CodeBehind="LicenseKey.aspx.cs" Inherits="ObraTra.Account.LicenseKey" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc1" %>
<asp:Content ID="HeaderContent" runat="server" ContentPlaceHolderID="HeadContent">
</asp:Content>
<asp:Content ID="BodyContent" runat="server" ContentPlaceHolderID="MainContent">
    <h2>Activation Key</h2>
    <uc1:MessageController ID="ucMessageBox" runat="server" Visible="false" />
    <table>
        <tr>
            <td><asp:Label ID="Label2" runat="server" Text="Product key:" /></td>
            <td><asp:Label ID="lblProductKey" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="Label1" runat="server" Text="Activation key:" AssociatedControlID="txtKey" /></td>
            <td>
                <asp:TextBox ID="txtKey" runat="server" Width="400px" ValidationGroup="Key" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtKey"
                    ValidationGroup="Key" Display="Dynamic" CssClass="failureNotification" Text="*" ErrorMessage="An activation key is required." />
            </td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="btnSubmit" runat="server" Text="Submit" ValidationGroup="Key" OnClick="btnSubmit_Click" /></td>
        </tr>
    </table>
</asp:Content>
