<%@ WebService Language="C#" CodeBehind="RFIDService.asmx.cs" Class="RFIDWebService.RFIDService" %>
