<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="frmReportPage.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.frmReportPage" %>

<%@ Register Src="~/BelsaNixAccessManager/ucReport.ascx" TagName="ucReport" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Report</title>
</head>
<body>
    <form id="form1" runat="server">
        <uc:ucReport ID="ReportControl1" runat="server" />
    </form>
</body>
</html>
