<%@ WebService Language="C#" Class="AMWebService.AccessServiceMerge" %>
