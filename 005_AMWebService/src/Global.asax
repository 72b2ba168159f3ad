<%@ Application Inherits="AMWebService.Global" Language="C#" %>
