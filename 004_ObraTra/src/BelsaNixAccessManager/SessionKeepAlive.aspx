<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SessionKeepAlive.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.SessionKeepAlive" %>

<!DOCTYPE html>
<html>
<head>
    <title>Session</title>
</head>
<body>
    <form id="form2" runat="server">
    </form>
</body>
</html>
