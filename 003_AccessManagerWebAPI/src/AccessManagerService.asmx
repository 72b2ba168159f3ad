<%@ WebService Language="C#" Class="AccessManagerWebAPI.AccessManagerService" %>
