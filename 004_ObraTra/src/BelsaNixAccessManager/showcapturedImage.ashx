<%@ WebHandler Language="C#" CodeBehind="showcapturedImage.aspx.cs" Class="ObraTra.BelsaNixAccessManager.ShowcapturedImage" %>
