<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GetImage.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.Getimage" %>
<form id="form1" runat="server"></form>
