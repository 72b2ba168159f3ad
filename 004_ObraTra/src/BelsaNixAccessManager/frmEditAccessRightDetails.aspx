<%@ Page Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true" CodeBehind="frmEditAccessRightDetails.aspx.cs"
    Inherits="ObraTra.BelsaNixAccessManager.frmEditAccessRightDetails" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<asp:Localize ID="Localize1" runat="server" Text="Edit an access right" Visible="false" />
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<asp:HyperLink ID="hyperGoBackToList" runat="server" NavigateUrl="~/BelsaNixAccessManager/frmEditAccessRight.aspx" Text="Back to the list" />
<h2><asp:Localize ID="Localize2" runat="server" Text="Edit Access Right" /></h2>
<table>
    <tr>
        <td><asp:Label ID="lblRightName" runat="server" Text="Access Right Name" />:</td>
        <td><asp:TextBox ID="txtRightName" runat="server" MaxLength="50" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblGroupName" runat="server" Text="Group" />:</td>
        <td><asp:TextBox ID="txtGroupName" runat="server" ReadOnly="true" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblTerminal" runat="server" Text="Terminal" />:</td>
        <td><asp:TextBox ID="txtTerminal" runat="server" ReadOnly="true" /></td>
    </tr>
    <tr>
        <td colspan="2">
            <asp:Label ID="lblQuickAccess" runat="server" Text="Quick Access" />:
            <asp:RadioButtonList ID="optQuickAccess" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                <asp:ListItem ID="liEnable" runat="server" Value="True" Text="Enable" />
                <asp:ListItem ID="liDisable" runat="server" Value="False" Text="Disable" />
            </asp:RadioButtonList>
        </td>
    </tr>
</table>
<fieldset>
    <legend><asp:Localize ID="Localize3" runat="server" Text="Copy The Schedule Of An Existing Access Right" /></legend>
    <asp:Label ID="lblExistingRightName" runat="server" Text="Access Right" />:
    <asp:DropDownList ID="ddlExistingRightName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlExistingRightName_SelectedIndexChanged" />
</fieldset>
<asp:GridView ID="gvAccessRight" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceAccessRight" CssClass="gridView"
    OnRowCreated="gvAccessRight_RowCreated" OnRowDataBound="gvAccessRight_RowDataBound">
    <HeaderStyle CssClass="gridHeader" />
    <Columns>
        <asp:BoundField DataField="Time00" />
        <asp:BoundField DataField="Time01" />
        <asp:BoundField DataField="Time02" />
        <asp:BoundField DataField="Time03" />
        <asp:BoundField DataField="Time04" />
        <asp:BoundField DataField="Time05" />
        <asp:BoundField DataField="Time06" />
        <asp:BoundField DataField="Time07" />
        <asp:BoundField DataField="Time08" />
        <asp:BoundField DataField="Time09" />
        <asp:BoundField DataField="Time10" />
        <asp:BoundField DataField="Time11" />
        <asp:BoundField DataField="Time12" />
        <asp:BoundField DataField="Time13" />
        <asp:BoundField DataField="Time14" />
        <asp:BoundField DataField="Time15" />
        <asp:BoundField DataField="Time16" />
        <asp:BoundField DataField="Time17" />
        <asp:BoundField DataField="Time18" />
        <asp:BoundField DataField="Time19" />
        <asp:BoundField DataField="Time20" />
        <asp:BoundField DataField="Time21" />
        <asp:BoundField DataField="Time22" />
        <asp:BoundField DataField="Time23" />
        <asp:BoundField DataField="Day" HeaderText="Day" />
        <asp:TemplateField HeaderText="00"><ItemTemplate><asp:Label ID="lbl00_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl00_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="01"><ItemTemplate><asp:Label ID="lbl01_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl01_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="02"><ItemTemplate><asp:Label ID="lbl02_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl02_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="03"><ItemTemplate><asp:Label ID="lbl03_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl03_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="04"><ItemTemplate><asp:Label ID="lbl04_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl04_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="05"><ItemTemplate><asp:Label ID="lbl05_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl05_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="06"><ItemTemplate><asp:Label ID="lbl06_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl06_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="07"><ItemTemplate><asp:Label ID="lbl07_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl07_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="08"><ItemTemplate><asp:Label ID="lbl08_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl08_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="09"><ItemTemplate><asp:Label ID="lbl09_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl09_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="10"><ItemTemplate><asp:Label ID="lbl10_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl10_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="11"><ItemTemplate><asp:Label ID="lbl11_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl11_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="12"><ItemTemplate><asp:Label ID="lbl12_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl12_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="13"><ItemTemplate><asp:Label ID="lbl13_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl13_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="14"><ItemTemplate><asp:Label ID="lbl14_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl14_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="15"><ItemTemplate><asp:Label ID="lbl15_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl15_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="16"><ItemTemplate><asp:Label ID="lbl16_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl16_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="17"><ItemTemplate><asp:Label ID="lbl17_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl17_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="18"><ItemTemplate><asp:Label ID="lbl18_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl18_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="19"><ItemTemplate><asp:Label ID="lbl19_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl19_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="20"><ItemTemplate><asp:Label ID="lbl20_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl20_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="21"><ItemTemplate><asp:Label ID="lbl21_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl21_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="22"><ItemTemplate><asp:Label ID="lbl22_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl22_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="23"><ItemTemplate><asp:Label ID="lbl23_first" runat="server" Text="&nbsp;" /><asp:Label ID="lbl23_second" runat="server" Text="&nbsp;" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="objDataSourceAccessRight" runat="server" TypeName="ObraTra.BelsaNixAccessManager.frmEditAccessRightDetails" SelectMethod="GetAccessRight" />
<fieldset>
    <legend><asp:Localize ID="Localize4" runat="server" Text="Time Schedule" /></legend>
    <asp:Label ID="lblDaysSun" runat="server" Text="Sun" /><asp:CheckBox ID="chkDaySun" runat="server" />
    <asp:Label ID="lblDayMon" runat="server" Text="Mon" /><asp:CheckBox ID="chkDayMon" runat="server" />
    <asp:Label ID="lblDayTue" runat="server" Text="Tue" /><asp:CheckBox ID="chkDayTue" runat="server" />
    <asp:Label ID="lblDayWed" runat="server" Text="Wed" /><asp:CheckBox ID="chkDayWed" runat="server" />
    <asp:Label ID="lblDayThu" runat="server" Text="Thu" /><asp:CheckBox ID="chkDayThu" runat="server" />
    <asp:Label ID="lblDayFri" runat="server" Text="Fri" /><asp:CheckBox ID="chkDayFri" runat="server" />
    <asp:Label ID="lblDaySat" runat="server" Text="Sat" /><asp:CheckBox ID="chkDaySat" runat="server" />
    <asp:Label ID="lblDayHoliday" runat="server" Text="Holiday" /><asp:CheckBox ID="chkDayHoliday" runat="server" />
    <asp:Label ID="lblDayDaily" runat="server" Text="Daily" /><asp:CheckBox ID="chkDayDaily" runat="server" />
    <br />
    <asp:Label ID="lblTimeFrom" runat="server" Text="From" />:
    <asp:Panel ID="FromPanel" runat="server" Style="display: inline">
        <asp:DropDownList ID="ddlTimeHourFrom" runat="server" /> : <asp:DropDownList ID="ddlTimeMinFrom" runat="server" />
    </asp:Panel>
    <asp:Label ID="lblTimeTo" runat="server" Text="To" />:
    <asp:DropDownList ID="ddlTimeHourTo" runat="server" /> : <asp:DropDownList ID="ddlTimeMinTo" runat="server" />
    <asp:Label ID="lblTimeSet" runat="server" Text="Access" />:
    <asp:DropDownList ID="ddlTimeSet" runat="server" />
    <asp:RequiredFieldValidator ID="TimeSetRequired" runat="server" ControlToValidate="ddlTimeSet" ValidationGroup="time"
        Display="Dynamic" Text="*" ErrorMessage="Choose enable or disable." CssClass="failureNotification" />
    <asp:Button ID="btnModify" runat="server" Text="Apply To Schedule" ValidationGroup="time" OnClick="btnModify_Click" />
</fieldset>
<asp:Button ID="btnUpdate" runat="server" Text="Save" CausesValidation="false" OnClick="btnUpdate_Click" />
</asp:Content>
