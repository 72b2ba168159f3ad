<%@ Application Inherits="AccessManagerWebAPI.Global" Language="C#" %>
