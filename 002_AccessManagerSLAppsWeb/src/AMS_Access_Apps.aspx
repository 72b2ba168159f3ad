<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AMS_Access_Apps.aspx.cs" Inherits="AccessManager_SL_Apps.Web.AMS_Access_Apps" %>
<%-- Host page of the Silverlight client (ClientBin/AMS_Access_Apps.xap, not part of this folder); the code-behind passes the signed-in administrator in initParams as key1. --%>
<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
    <title>Access Applications</title>
    <style type="text/css">
        html, body { height: 100%; overflow: auto; }
        body { padding: 0; margin: 0; }
        #silverlightControlHost { height: 100%; text-align: center; }
    </style>
</head>
<body>
    <form id="form1" runat="server" style="height:100%">
    <div id="silverlightControlHost">
        <object data="data:application/x-silverlight-2," type="application/x-silverlight-2" width="100%" height="100%">
            <param name="source" value="ClientBin/AMS_Access_Apps.xap" />
            <param name="background" value="white" />
            <param name="minRuntimeVersion" value="4.0.50826.0" />
            <param name="autoUpgrade" value="true" />
            <param name="initParams" id="initParams" runat="server" />
            <p>The access applications need the Silverlight plug-in, which this browser does not run.</p>
        </object>
    </div>
    </form>
</body>
</html>
