<%@ Page Title="System Configuration" Language="C#" MasterPageFile="~/Account/SiteAccount.Master" AutoEventWireup="true" CodeBehind="SystemUpdate.aspx.cs" Inherits="ObraTra.Account.SystemUpdate" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc1" %>
<asp:Content ID="BodyContent" runat="server" ContentPlaceHolderID="SubMainContent">
    <h2><asp:Localize ID="Localize1" runat="server" Text="System Configuration" /></h2>
    <uc1:MessageController ID="ucMessageBox" runat="server" Visible="false" />

    <fieldset>
        <legend><asp:Localize ID="Localize2" runat="server" Text="Licence file" /></legend>
        <asp:FileUpload ID="FileUploadControl" runat="server" />
        <asp:Button ID="btnUpload" runat="server" Text="Upload" CausesValidation="false" OnClick="btnUpload_Click" />
    </fieldset>

    <%-- Shown by btnUpload_Click when the uploaded file is older than the installed one. --%>
    <asp:Button ID="btnShowPopup" runat="server" Style="display: none" />
    <asp:ModalPopupExtender ID="mdlPopup" runat="server" TargetControlID="btnShowPopup" PopupControlID="pnlPopup" BackgroundCssClass="modalBackground" />
    <asp:Panel ID="pnlPopup" runat="server" Style="display: none" CssClass="modalPopup">
        <p><asp:Label ID="Label1" runat="server" Text="The uploaded licence file is older than the installed one." /></p>
        <p><asp:Label ID="Label2" runat="server" Text="Replace the installed licence file anyway?" /></p>
        <asp:Button ID="btnConfirm" runat="server" Text="Yes" CausesValidation="false" OnClick="btnConfirm_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="No" CausesValidation="false" OnClick="btnCancel_Click" />
    </asp:Panel>

    <%-- Asks for the operator's password before the licence file is replaced or patched. --%>
    <asp:Button ID="btnShowPassword" runat="server" Style="display: none" />
    <asp:ModalPopupExtender ID="mdlPasswordPopup" runat="server" TargetControlID="btnShowPassword" PopupControlID="pnlPasswordPopup" BackgroundCssClass="modalBackground" />
    <asp:Panel ID="pnlPasswordPopup" runat="server" Style="display: none" CssClass="modalPopup">
        <p><asp:Label ID="Label3" runat="server" Text="Enter your password to update the licence file." /></p>
        <p><asp:Label ID="lblInfo" runat="server" CssClass="failureNotification" /></p>
        <asp:Label ID="Label4" runat="server" Text="Password:" AssociatedControlID="txtPassword" />
        <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
        <asp:Button ID="btnOKPassword" runat="server" Text="OK" CausesValidation="false" OnClick="btnOKPassword_Click" />
        <asp:Button ID="btnCancelPassword" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancelPassword_Click" />
    </asp:Panel>

    <fieldset>
        <legend><asp:Localize ID="Localize3" runat="server" Text="Activation key" /></legend>
        <table>
            <tr>
                <td><asp:Label ID="lblProduct" runat="server" Text="Product key:" /></td>
                <td><asp:Label ID="lblProductKey" runat="server" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblKey" runat="server" Text="Activation key:" AssociatedControlID="txtKey" /></td>
                <td>
                    <asp:TextBox ID="txtKey" runat="server" Width="400px" />
                    <asp:Button ID="btnSubmit" runat="server" Text="Submit" CausesValidation="false" OnClick="btnSubmit_Click" />
                </td>
            </tr>
        </table>
    </fieldset>

    <fieldset>
        <legend><asp:Localize ID="Localize4" runat="server" Text="Access management" /></legend>
        <asp:Label ID="lblSelectAutoSync" runat="server" Text="Auto sync:" AssociatedControlID="ddlSelectAutoSync" />
        <asp:DropDownList ID="ddlSelectAutoSync" runat="server">
            <asp:ListItem Value="0" Text="Disabled" />
            <asp:ListItem Value="1" Text="Enabled" />
        </asp:DropDownList>
        <asp:RequiredFieldValidator ID="SelectMethodRequired" runat="server" ControlToValidate="ddlSelectAutoSync"
            ValidationGroup="Config" Display="Dynamic" CssClass="failureNotification" Text="*" />
        <asp:Button ID="btnUpdateConfig" runat="server" Text="Update" ValidationGroup="Config" OnClick="btnUpdateConfig_Click" />
    </fieldset>

    <fieldset>
        <legend><asp:Localize ID="Localize5" runat="server" Text="Language" /></legend>
        <asp:Label ID="lblLanguage" runat="server" Text="Language:" AssociatedControlID="ddlLanguages" />
        <asp:DropDownList ID="ddlLanguages" runat="server" />
        <asp:Button ID="btnSetLanguage" runat="server" Text="Set" CausesValidation="false" OnClick="btnSetLanguage_Click" />
    </fieldset>

    <fieldset>
        <legend><asp:Localize ID="Localize6" runat="server" Text="SMS" /></legend>
        <asp:CheckBox ID="cbSMS" runat="server" Text="Send SMS" AutoPostBack="true" OnCheckedChanged="cbSMS_CheckedChanged" />
        <asp:Label ID="lblSMSAccount" runat="server" CssClass="failureNotification" />
        <table>
            <tr>
                <td><asp:Label ID="lblSMS" runat="server" Text="SMS server:" AssociatedControlID="ddlSMS" /></td>
                <td><asp:DropDownList ID="ddlSMS" runat="server" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblSMSuser" runat="server" Text="User:" AssociatedControlID="txtSMSuser" /></td>
                <td><asp:TextBox ID="txtSMSuser" runat="server" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblSMSpw" runat="server" Text="Password:" AssociatedControlID="txtSMSpw" /></td>
                <td><asp:TextBox ID="txtSMSpw" runat="server" TextMode="Password" /></td>
            </tr>
        </table>
        <asp:Button ID="btnSMSconnection" runat="server" Text="Save" CausesValidation="false" OnClick="btnSMSconnection_Click" />
    </fieldset>

    <fieldset>
        <legend><asp:Localize ID="Localize7" runat="server" Text="Email" /></legend>
        <asp:CheckBox ID="cbEmail" runat="server" Text="Send email" AutoPostBack="true" OnCheckedChanged="cbEmail_CheckedChanged" />
        <asp:Label ID="lblEmailAccount" runat="server" CssClass="failureNotification" />
        <table>
            <tr>
                <td><asp:Label ID="lblEmail" runat="server" Text="Mail server:" AssociatedControlID="txtEmailServer" /></td>
                <td><asp:TextBox ID="txtEmailServer" runat="server" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblEmailuser" runat="server" Text="User:" AssociatedControlID="txtEmailuser" /></td>
                <td><asp:TextBox ID="txtEmailuser" runat="server" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblEmailpw" runat="server" Text="Password:" AssociatedControlID="txtEmailpw" /></td>
                <td><asp:TextBox ID="txtEmailpw" runat="server" TextMode="Password" /></td>
            </tr>
        </table>
        <asp:Button ID="btnEmailconnection" runat="server" Text="Save" CausesValidation="false" OnClick="btnEmailconnection_Click" />
    </fieldset>
</asp:Content>
