<%@ Page Title="Door Open Schedule" Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true"
    CodeBehind="frmDoorSchedule.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.frmDoorSchedule" %>

<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="Door Open Schedule" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<fieldset>
    <legend><asp:Localize ID="Localize2" runat="server" Text="Terminal" /></legend>
    <asp:Label ID="lblTerminal" runat="server" Text="Terminal" />:
    <asp:DropDownList ID="ddlTerminal" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTerminal_SelectedIndexChanged" />
    <asp:RequiredFieldValidator ID="TerminalRequired" runat="server" ControlToValidate="ddlTerminal" ValidationGroup="setup"
        Display="Dynamic" Text="Terminal is required." CssClass="failureNotification" />
</fieldset>
<fieldset>
    <legend><asp:Localize ID="Localize3" runat="server" Text="Door Schedule" /></legend>
    <asp:Localize ID="Localize4" runat="server" Text="Copy the schedule of another terminal" />:
    <asp:Label ID="lblExistingDoorSchedule" runat="server" Text="Terminal" />
    <asp:DropDownList ID="ddlExistingDoorSchedule" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlExistingDoorSchedule_SelectedIndexChanged" />
    <asp:GridView ID="gvDoorSchedule" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceDoorSchedule" CssClass="gridView"
        OnRowCreated="gvDoorSchedule_RowCreated" OnRowDataBound="gvDoorSchedule_RowDataBound">
        <HeaderStyle CssClass="gridHeader" />
        <Columns>
            <asp:BoundField DataField="Time00" HeaderText="00" />
            <asp:BoundField DataField="Time01" HeaderText="01" />
            <asp:BoundField DataField="Time02" HeaderText="02" />
            <asp:BoundField DataField="Time03" HeaderText="03" />
            <asp:BoundField DataField="Time04" HeaderText="04" />
            <asp:BoundField DataField="Time05" HeaderText="05" />
            <asp:BoundField DataField="Time06" HeaderText="06" />
            <asp:BoundField DataField="Time07" HeaderText="07" />
            <asp:BoundField DataField="Time08" HeaderText="08" />
            <asp:BoundField DataField="Time09" HeaderText="09" />
            <asp:BoundField DataField="Time10" HeaderText="10" />
            <asp:BoundField DataField="Time11" HeaderText="11" />
            <asp:BoundField DataField="Time12" HeaderText="12" />
            <asp:BoundField DataField="Time13" HeaderText="13" />
            <asp:BoundField DataField="Time14" HeaderText="14" />
            <asp:BoundField DataField="Time15" HeaderText="15" />
            <asp:BoundField DataField="Time16" HeaderText="16" />
            <asp:BoundField DataField="Time17" HeaderText="17" />
            <asp:BoundField DataField="Time18" HeaderText="18" />
            <asp:BoundField DataField="Time19" HeaderText="19" />
            <asp:BoundField DataField="Time20" HeaderText="20" />
            <asp:BoundField DataField="Time21" HeaderText="21" />
            <asp:BoundField DataField="Time22" HeaderText="22" />
            <asp:BoundField DataField="Time23" HeaderText="23" />
            <asp:BoundField DataField="Day" HeaderText="Day" />
            <asp:TemplateField HeaderText="00">
                <ItemTemplate><asp:Label ID="lbl00_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl00_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="01">
                <ItemTemplate><asp:Label ID="lbl01_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl01_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="02">
                <ItemTemplate><asp:Label ID="lbl02_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl02_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="03">
                <ItemTemplate><asp:Label ID="lbl03_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl03_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="04">
                <ItemTemplate><asp:Label ID="lbl04_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl04_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="05">
                <ItemTemplate><asp:Label ID="lbl05_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl05_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="06">
                <ItemTemplate><asp:Label ID="lbl06_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl06_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="07">
                <ItemTemplate><asp:Label ID="lbl07_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl07_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="08">
                <ItemTemplate><asp:Label ID="lbl08_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl08_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="09">
                <ItemTemplate><asp:Label ID="lbl09_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl09_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="10">
                <ItemTemplate><asp:Label ID="lbl10_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl10_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="11">
                <ItemTemplate><asp:Label ID="lbl11_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl11_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="12">
                <ItemTemplate><asp:Label ID="lbl12_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl12_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="13">
                <ItemTemplate><asp:Label ID="lbl13_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl13_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="14">
                <ItemTemplate><asp:Label ID="lbl14_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl14_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="15">
                <ItemTemplate><asp:Label ID="lbl15_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl15_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="16">
                <ItemTemplate><asp:Label ID="lbl16_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl16_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="17">
                <ItemTemplate><asp:Label ID="lbl17_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl17_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="18">
                <ItemTemplate><asp:Label ID="lbl18_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl18_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="19">
                <ItemTemplate><asp:Label ID="lbl19_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl19_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="20">
                <ItemTemplate><asp:Label ID="lbl20_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl20_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="21">
                <ItemTemplate><asp:Label ID="lbl21_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl21_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="22">
                <ItemTemplate><asp:Label ID="lbl22_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl22_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="23">
                <ItemTemplate><asp:Label ID="lbl23_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl23_second" runat="server" Text="&nbsp;" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:ObjectDataSource ID="objDataSourceDoorSchedule" runat="server" TypeName="ObraTra.BelsaNixAccessManager.frmDoorSchedule"
        SelectMethod="GetDoorSchedule" />
</fieldset>
<fieldset>
    <legend><asp:Localize ID="Localize5" runat="server" Text="Change Time Set" /></legend>
    <table>
        <tr>
            <td><asp:Label ID="lblTimeSet" runat="server" Text="Time Set" />:</td>
            <td>
                <asp:DropDownList ID="ddlTimeSet" runat="server" />
                <asp:RequiredFieldValidator ID="TimeSetRequired" runat="server" ControlToValidate="ddlTimeSet" ValidationGroup="modify"
                    Display="Dynamic" Text="Time set is required." CssClass="failureNotification" />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="lblTimeFrom" runat="server" Text="From" />:</td>
            <td><asp:DropDownList ID="ddlTimeHourFrom" runat="server" /> : <asp:DropDownList ID="ddlTimeMinFrom" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblTimeTo" runat="server" Text="To" />:</td>
            <td><asp:Panel ID="FromPanel" runat="server"><asp:DropDownList ID="ddlTimeHourTo" runat="server" /> : <asp:DropDownList ID="ddlTimeMinTo" runat="server" /></asp:Panel></td>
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
            <td>
                <asp:Button ID="btnModify" runat="server" Text="Modify" ValidationGroup="modify" OnClick="btnModify_Click" />
                <asp:Button ID="btnSetup" runat="server" Text="Send To Terminal" ValidationGroup="setup" OnClick="btnSetup_Click" />
            </td>
        </tr>
    </table>
</fieldset>
</asp:Content>
