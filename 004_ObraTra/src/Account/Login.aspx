<%@ Page Title="Log In" Language="C#" MasterPageFile="~/SiteNoLogin.Master" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="ObraTra.Account.Login" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc1" %>
<asp:Content ID="HeaderContent" runat="server" ContentPlaceHolderID="HeadContent">
</asp:Content>
<asp:Content ID="BodyContent" runat="server" ContentPlaceHolderID="MainContent">
    <h2><asp:Localize ID="Localize1" runat="server" Text="Log In" /></h2>
    <p><asp:Localize ID="Localize2" runat="server" Text="Please enter your login and password." /></p>
    <uc1:MessageController ID="ucMessageBox" runat="server" Visible="false" />
    <%-- The operator is checked against the configuration file in LoginUser_Authenticate. --%>
    <asp:Login ID="LoginUser" runat="server" OnAuthenticate="LoginUser_Authenticate" EnableViewState="false"
        UserNameLabelText="Login:" PasswordLabelText="Password:" DisplayRememberMe="false" TitleText="" />
</asp:Content>
