<%@ Page Title="No Access" Language="C#" MasterPageFile="~/SiteMaster.master" AutoEventWireup="true" CodeBehind="NoAccess.aspx.cs" Inherits="ObraTra.NoAccess" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc1" %>
<asp:Content ID="HeaderContent" runat="server" ContentPlaceHolderID="HeadContent">
</asp:Content>
<asp:Content ID="BodyContent" runat="server" ContentPlaceHolderID="MainContent">
    <uc1:MessageController ID="ucMessageBox" runat="server" Visible="false" />
    <p><a href="~/Account/Login.aspx" runat="server">Log in</a></p>
</asp:Content>
