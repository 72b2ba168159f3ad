<%@ WebService Language="C#" CodeBehind="AMSWebAPI.asmx.cs" Class="ObraTra.API.AMSWebAPI" %>
