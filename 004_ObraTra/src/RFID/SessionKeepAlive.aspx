<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SessionKeepAlive.aspx.cs" Inherits="ObraTra.RFID.SessionKeepAlive" %>

<!DOCTYPE html>
<html>
<head>
    <title>Session</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
