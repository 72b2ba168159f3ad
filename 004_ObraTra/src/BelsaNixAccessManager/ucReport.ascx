<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ucReport.ascx.cs" Inherits="ObraTra.BelsaNixAccessManager.ucReport" %>

<%@ Register Assembly="Microsoft.ReportViewer.WebForms" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<rsweb:ReportViewer ID="ReportViewer1" runat="server" Width="100%" />
