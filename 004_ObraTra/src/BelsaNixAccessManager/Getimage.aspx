<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GetImage.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.Getimage" %>
