<%@ WebService Language="C#" Class="AMWebService.AccessService" %>
