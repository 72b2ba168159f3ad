<%@ WebHandler Language="C#" CodeBehind="ShowImage.ashx.cs" Class="ObraTra.BelsaNixAccessManager.ShowImage" %>
