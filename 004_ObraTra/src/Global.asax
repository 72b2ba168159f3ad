<%@ Application Codebehind="Global.asax.cs" Inherits="ObraTra.Global" Language="C#" %>
