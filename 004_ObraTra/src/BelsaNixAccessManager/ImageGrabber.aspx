<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ImageGrabber.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.ImageGrabber" %>
