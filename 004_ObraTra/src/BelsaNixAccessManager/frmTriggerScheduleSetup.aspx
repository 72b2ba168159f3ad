<%@ Page Title="Trigger Schedule Setup" Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true"
    CodeBehind="frmTriggerScheduleSetup.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.frmTriggerScheduleSetup" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="Trigger Schedule Setup" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<fieldset>
    <legend><asp:Localize ID="Localize2" runat="server" Text="Terminal" /></legend>
    <asp:Label ID="lblTerminal" runat="server" Text="Terminal" />:
    <asp:DropDownList ID="ddlTerminal" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTerminal_SelectedIndexChanged" />
    <asp:RequiredFieldValidator ID="TerminalRequired" runat="server" ControlToValidate="ddlTerminal" ValidationGroup="setup"
        Display="Dynamic" Text="Terminal is required." CssClass="failureNotification" />
</fieldset>
<fieldset>
    <legend><asp:Localize ID="Localize3" runat="server" Text="Trigger Schedule" /></legend>
    <cc1:TabContainer ID="tbContainerUserInfo" runat="server" ActiveTabIndex="0">
        <cc1:TabPanel ID="tbPanel1" runat="server" HeaderText="AM">
            <ContentTemplate>
                <asp:GridView ID="gvTriggerScheduleAM" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceTriggerScheduleAM" CssClass="gridView"
                    OnRowCreated="gvTriggerScheduleAM_RowCreated">
                    <HeaderStyle CssClass="gridHeader" />
                    <Columns>
                        <asp:BoundField DataField="Day" HeaderText="Day" />
                        <asp:TemplateField HeaderText="00">
                            <ItemTemplate><asp:Label ID="lbl00_1" runat="server" Text='<%# Eval("Time00_1") %>' ToolTip='<%# Eval("ToolTip00_1") %>' /> <asp:Label ID="lbl00_2" runat="server" Text='<%# Eval("Time00_2") %>' ToolTip='<%# Eval("ToolTip00_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="01">
                            <ItemTemplate><asp:Label ID="lbl01_1" runat="server" Text='<%# Eval("Time01_1") %>' ToolTip='<%# Eval("ToolTip01_1") %>' /> <asp:Label ID="lbl01_2" runat="server" Text='<%# Eval("Time01_2") %>' ToolTip='<%# Eval("ToolTip01_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="02">
                            <ItemTemplate><asp:Label ID="lbl02_1" runat="server" Text='<%# Eval("Time02_1") %>' ToolTip='<%# Eval("ToolTip02_1") %>' /> <asp:Label ID="lbl02_2" runat="server" Text='<%# Eval("Time02_2") %>' ToolTip='<%# Eval("ToolTip02_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="03">
                            <ItemTemplate><asp:Label ID="lbl03_1" runat="server" Text='<%# Eval("Time03_1") %>' ToolTip='<%# Eval("ToolTip03_1") %>' /> <asp:Label ID="lbl03_2" runat="server" Text='<%# Eval("Time03_2") %>' ToolTip='<%# Eval("ToolTip03_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="04">
                            <ItemTemplate><asp:Label ID="lbl04_1" runat="server" Text='<%# Eval("Time04_1") %>' ToolTip='<%# Eval("ToolTip04_1") %>' /> <asp:Label ID="lbl04_2" runat="server" Text='<%# Eval("Time04_2") %>' ToolTip='<%# Eval("ToolTip04_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="05">
                            <ItemTemplate><asp:Label ID="lbl05_1" runat="server" Text='<%# Eval("Time05_1") %>' ToolTip='<%# Eval("ToolTip05_1") %>' /> <asp:Label ID="lbl05_2" runat="server" Text='<%# Eval("Time05_2") %>' ToolTip='<%# Eval("ToolTip05_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="06">
                            <ItemTemplate><asp:Label ID="lbl06_1" runat="server" Text='<%# Eval("Time06_1") %>' ToolTip='<%# Eval("ToolTip06_1") %>' /> <asp:Label ID="lbl06_2" runat="server" Text='<%# Eval("Time06_2") %>' ToolTip='<%# Eval("ToolTip06_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="07">
                            <ItemTemplate><asp:Label ID="lbl07_1" runat="server" Text='<%# Eval("Time07_1") %>' ToolTip='<%# Eval("ToolTip07_1") %>' /> <asp:Label ID="lbl07_2" runat="server" Text='<%# Eval("Time07_2") %>' ToolTip='<%# Eval("ToolTip07_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="08">
                            <ItemTemplate><asp:Label ID="lbl08_1" runat="server" Text='<%# Eval("Time08_1") %>' ToolTip='<%# Eval("ToolTip08_1") %>' /> <asp:Label ID="lbl08_2" runat="server" Text='<%# Eval("Time08_2") %>' ToolTip='<%# Eval("ToolTip08_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="09">
                            <ItemTemplate><asp:Label ID="lbl09_1" runat="server" Text='<%# Eval("Time09_1") %>' ToolTip='<%# Eval("ToolTip09_1") %>' /> <asp:Label ID="lbl09_2" runat="server" Text='<%# Eval("Time09_2") %>' ToolTip='<%# Eval("ToolTip09_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="10">
                            <ItemTemplate><asp:Label ID="lbl10_1" runat="server" Text='<%# Eval("Time10_1") %>' ToolTip='<%# Eval("ToolTip10_1") %>' /> <asp:Label ID="lbl10_2" runat="server" Text='<%# Eval("Time10_2") %>' ToolTip='<%# Eval("ToolTip10_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="11">
                            <ItemTemplate><asp:Label ID="lbl11_1" runat="server" Text='<%# Eval("Time11_1") %>' ToolTip='<%# Eval("ToolTip11_1") %>' /> <asp:Label ID="lbl11_2" runat="server" Text='<%# Eval("Time11_2") %>' ToolTip='<%# Eval("ToolTip11_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <asp:ObjectDataSource ID="objDataSourceTriggerScheduleAM" runat="server" TypeName="ObraTra.BelsaNixAccessManager.frmTriggerScheduleSetup"
                    SelectMethod="GetScheduleAM" />
            </ContentTemplate>
        </cc1:TabPanel>
        <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="PM">
            <ContentTemplate>
                <asp:GridView ID="gvTriggerSchedulePM" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceTriggerSchedulePM" CssClass="gridView"
                    OnRowCreated="gvTriggerSchedulePM_RowCreated">
                    <HeaderStyle CssClass="gridHeader" />
                    <Columns>
                        <asp:BoundField DataField="Day" HeaderText="Day" />
                        <asp:TemplateField HeaderText="12">
                            <ItemTemplate><asp:Label ID="lbl12_1" runat="server" Text='<%# Eval("Time12_1") %>' ToolTip='<%# Eval("ToolTip12_1") %>' /> <asp:Label ID="lbl12_2" runat="server" Text='<%# Eval("Time12_2") %>' ToolTip='<%# Eval("ToolTip12_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="13">
                            <ItemTemplate><asp:Label ID="lbl13_1" runat="server" Text='<%# Eval("Time13_1") %>' ToolTip='<%# Eval("ToolTip13_1") %>' /> <asp:Label ID="lbl13_2" runat="server" Text='<%# Eval("Time13_2") %>' ToolTip='<%# Eval("ToolTip13_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="14">
                            <ItemTemplate><asp:Label ID="lbl14_1" runat="server" Text='<%# Eval("Time14_1") %>' ToolTip='<%# Eval("ToolTip14_1") %>' /> <asp:Label ID="lbl14_2" runat="server" Text='<%# Eval("Time14_2") %>' ToolTip='<%# Eval("ToolTip14_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="15">
                            <ItemTemplate><asp:Label ID="lbl15_1" runat="server" Text='<%# Eval("Time15_1") %>' ToolTip='<%# Eval("ToolTip15_1") %>' /> <asp:Label ID="lbl15_2" runat="server" Text='<%# Eval("Time15_2") %>' ToolTip='<%# Eval("ToolTip15_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="16">
                            <ItemTemplate><asp:Label ID="lbl16_1" runat="server" Text='<%# Eval("Time16_1") %>' ToolTip='<%# Eval("ToolTip16_1") %>' /> <asp:Label ID="lbl16_2" runat="server" Text='<%# Eval("Time16_2") %>' ToolTip='<%# Eval("ToolTip16_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="17">
                            <ItemTemplate><asp:Label ID="lbl17_1" runat="server" Text='<%# Eval("Time17_1") %>' ToolTip='<%# Eval("ToolTip17_1") %>' /> <asp:Label ID="lbl17_2" runat="server" Text='<%# Eval("Time17_2") %>' ToolTip='<%# Eval("ToolTip17_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="18">
                            <ItemTemplate><asp:Label ID="lbl18_1" runat="server" Text='<%# Eval("Time18_1") %>' ToolTip='<%# Eval("ToolTip18_1") %>' /> <asp:Label ID="lbl18_2" runat="server" Text='<%# Eval("Time18_2") %>' ToolTip='<%# Eval("ToolTip18_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="19">
                            <ItemTemplate><asp:Label ID="lbl19_1" runat="server" Text='<%# Eval("Time19_1") %>' ToolTip='<%# Eval("ToolTip19_1") %>' /> <asp:Label ID="lbl19_2" runat="server" Text='<%# Eval("Time19_2") %>' ToolTip='<%# Eval("ToolTip19_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="20">
                            <ItemTemplate><asp:Label ID="lbl20_1" runat="server" Text='<%# Eval("Time20_1") %>' ToolTip='<%# Eval("ToolTip20_1") %>' /> <asp:Label ID="lbl20_2" runat="server" Text='<%# Eval("Time20_2") %>' ToolTip='<%# Eval("ToolTip20_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="21">
                            <ItemTemplate><asp:Label ID="lbl21_1" runat="server" Text='<%# Eval("Time21_1") %>' ToolTip='<%# Eval("ToolTip21_1") %>' /> <asp:Label ID="lbl21_2" runat="server" Text='<%# Eval("Time21_2") %>' ToolTip='<%# Eval("ToolTip21_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="22">
                            <ItemTemplate><asp:Label ID="lbl22_1" runat="server" Text='<%# Eval("Time22_1") %>' ToolTip='<%# Eval("ToolTip22_1") %>' /> <asp:Label ID="lbl22_2" runat="server" Text='<%# Eval("Time22_2") %>' ToolTip='<%# Eval("ToolTip22_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="23">
                            <ItemTemplate><asp:Label ID="lbl23_1" runat="server" Text='<%# Eval("Time23_1") %>' ToolTip='<%# Eval("ToolTip23_1") %>' /> <asp:Label ID="lbl23_2" runat="server" Text='<%# Eval("Time23_2") %>' ToolTip='<%# Eval("ToolTip23_2") %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <asp:ObjectDataSource ID="objDataSourceTriggerSchedulePM" runat="server" TypeName="ObraTra.BelsaNixAccessManager.frmTriggerScheduleSetup"
                    SelectMethod="GetSchedulePM" />
            </ContentTemplate>
        </cc1:TabPanel>
    </cc1:TabContainer>
</fieldset>
<fieldset>
    <legend><asp:Localize ID="Localize4" runat="server" Text="Change Trigger Time Set" /></legend>
    <table>
        <tr>
            <td><asp:Label ID="Label1" runat="server" Text="Trigger" />:</td>
            <td>
                <asp:DropDownList ID="ddlTrigger" runat="server" />
                <asp:RequiredFieldValidator ID="TriggerRequired" runat="server" ControlToValidate="ddlTrigger" ValidationGroup="modify"
                    Display="Dynamic" Text="Trigger is required." CssClass="failureNotification" />
            </td>
        </tr>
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
