<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ImageUpload.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.ImageUpload" %>
