<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SessionKeepAlive.aspx.cs" Inherits="ObraTra.DorleVan.SessionKeepAlive" %>
<%-- Loaded in a hidden frame by the report master; the code-behind's Refresh header renews the session. --%>
<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <title>Session keep-alive</title>
</head>
<body>
    <form id="form4" runat="server">
    </form>
</body>
</html>
