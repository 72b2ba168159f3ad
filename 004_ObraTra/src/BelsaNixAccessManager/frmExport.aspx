<%@ Page Title="Data Export" Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true"
    CodeBehind="frmExport.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.frmExport" %>

<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2>Data Export</h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<asp:Button ID="btnExport" runat="server" Text="Export" OnClick="btnExport_Click" />
</asp:Content>
