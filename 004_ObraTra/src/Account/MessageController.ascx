<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="MessageController.ascx.cs" Inherits="ObraTra.Account.MessageController" %>
<%-- Message box: Show() sets the text and the CSS class (error, info, success, warning). --%>
<asp:Panel ID="MessageBox" runat="server">
    <asp:HyperLink ID="CloseButton" runat="server" NavigateUrl="javascript:void(0)" ToolTip="Close">[x]</asp:HyperLink>
    <asp:Image ID="Image1" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="" />
    <asp:Literal ID="litMessage" runat="server" />
</asp:Panel>
