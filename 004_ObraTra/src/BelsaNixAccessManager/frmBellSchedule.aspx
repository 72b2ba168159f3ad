<%@ Page Title="Bell Schedule" Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true"
    CodeBehind="frmBellSchedule.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.frmBellSchedule" %>

<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<asp:Localize ID="Localize1" runat="server" Visible="false" Text="<%$ Resources:msg %>" />
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<fieldset>
    <legend><asp:Localize ID="Localize2" runat="server" Text="Terminal" /></legend>
    <asp:Label ID="lblTerminal" runat="server" Text="Terminal" />:
    <asp:DropDownList ID="ddlTerminal" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTerminal_SelectedIndexChanged" />
    <asp:RequiredFieldValidator ID="TerminalRequired" runat="server" ControlToValidate="ddlTerminal" ValidationGroup="detail"
        Display="Dynamic" Text="Terminal is required." CssClass="failureNotification" />
</fieldset>
<fieldset>
    <legend><asp:Localize ID="Localize3" runat="server" Text="New Bell Schedule" /></legend>
    <table>
        <tr>
            <td><asp:Label ID="lblTimeSet" runat="server" Text="Time Set" />:</td>
            <td>
                <asp:DropDownList ID="ddlTimeSet" runat="server" />
                <asp:RequiredFieldValidator ID="TimeSetRequired" runat="server" ControlToValidate="ddlTimeSet" ValidationGroup="detail"
                    Display="Dynamic" Text="Time set is required." CssClass="failureNotification" />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="lblTime" runat="server" Text="Time" />:</td>
            <td><asp:DropDownList ID="ddlTimeHour" runat="server" /> : <asp:DropDownList ID="ddlTimeMin" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblDuration" runat="server" Text="Duration" />:</td>
            <td><asp:Panel ID="FromPanel" runat="server"><asp:DropDownList ID="ddlDuration" runat="server" /></asp:Panel></td>
        </tr>
        <tr>
            <td>Days:</td>
            <td>
                <asp:Label ID="lblDaysSun" runat="server" Text="Sun" /><asp:CheckBox ID="chkDaySun" runat="server" />
                <asp:Label ID="lblDayMon" runat="server" Text="Mon" /><asp:CheckBox ID="chkDayMon" runat="server" />
                <asp:Label ID="lblDayTue" runat="server" Text="Tue" /><asp:CheckBox ID="chkDayTue" runat="server" />
                <asp:Label ID="lblDayWed" runat="server" Text="Wed" /><asp:CheckBox ID="chkDayWed" runat="server" />
                <asp:Label ID="lblDayThu" runat="server" Text="Thu" /><asp:CheckBox ID="chkDayThu" runat="server" />
                <asp:Label ID="lblDayFri" runat="server" Text="Fri" /><asp:CheckBox ID="chkDayFri" runat="server" />
                <asp:Label ID="lblDaySat" runat="server" Text="Sat" /><asp:CheckBox ID="chkDaySat" runat="server" />
                <asp:Label ID="lblDayHoliday" runat="server" Text="Holiday" /><asp:CheckBox ID="chkDayHoliday" runat="server" />
                <asp:Label ID="lblDayDaily" runat="server" Text="Daily" /><asp:CheckBox ID="chkDayDaily" runat="server" />
            </td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="btnSetup" runat="server" Text="Setup" ValidationGroup="detail" OnClick="btnSetup_Click" /></td>
        </tr>
    </table>
</fieldset>
<h3><asp:Localize ID="Localize4" runat="server" Text="Bell Schedules" /></h3>
<div id="divGvBellSchedule" runat="server">
    <asp:GridView ID="gvBellSchedule" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceBellSchedule" CssClass="gridView"
        AllowSorting="True" OnSorting="gvBellSchedule_Sorting" OnRowCreated="gvBellSchedule_RowCreated"
        OnRowDataBound="gvBellSchedule_RowDataBound" OnRowDeleting="gvBellSchedule_RowDeleting">
        <HeaderStyle CssClass="gridHeader" />
        <AlternatingRowStyle CssClass="gridAlterRow" />
        <Columns>
            <asp:TemplateField HeaderText="ID">
                <ItemTemplate><asp:Label ID="lblBellSchdID" runat="server" Text='<%# Eval("BellSchedID") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Day" SortExpression="Day">
                <ItemTemplate><asp:Label ID="lblDay" runat="server" Text='<%# Eval("Day") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Time" SortExpression="Time">
                <ItemTemplate><asp:Label ID="lblTime" runat="server" Text='<%# Eval("Time") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Bell" SortExpression="Bell">
                <ItemTemplate><asp:Label ID="lblBell" runat="server" Text='<%# Eval("Bell") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Buzzer" SortExpression="Buzzer">
                <ItemTemplate><asp:Label ID="lblBuzzer" runat="server" Text='<%# Eval("Buzzer") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Duration (s)" SortExpression="Duration">
                <ItemTemplate><asp:Label ID="lblDuration" runat="server" Text='<%# Eval("Duration") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" CausesValidation="false" Text="Delete"
                        OnClientClick="return confirm('Localize(msg)');" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</div>
<asp:ObjectDataSource ID="objDataSourceBellSchedule" runat="server" TypeName="ObraTra.BelsaNixAccessManager.BellScheduleClass"
    SelectMethod="GetBellScheduleByTerminalID" DeleteMethod="DeleteBellSchedule"
    OnSelecting="objDataSourceBellSchedule_Selecting" OnSelected="objDataSourceBellSchedule_Selected"
    OnDeleting="objDataSourceBellSchedule_Deleting" OnDeleted="objDataSourceBellSchedule_Deleted">
    <SelectParameters>
        <asp:Parameter Name="pTerminalID" Type="String" />
        <asp:Parameter Name="pError" />
    </SelectParameters>
    <DeleteParameters>
        <asp:Parameter Name="pBellSchdID" Type="Int32" />
        <asp:Parameter Name="pTerminalID" Type="String" />
        <asp:Parameter Name="pError" />
    </DeleteParameters>
</asp:ObjectDataSource>
</asp:Content>
