<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="TimePickerControl.ascx.cs" Inherits="ObraTra.Controls.TimePickerControl" %>
<asp:Panel ID="TimePicker" runat="server" CssClass="timePicker">
    <asp:DropDownList ID="ddlHour" runat="server" />:<asp:DropDownList ID="ddlMin" runat="server" />
</asp:Panel>
