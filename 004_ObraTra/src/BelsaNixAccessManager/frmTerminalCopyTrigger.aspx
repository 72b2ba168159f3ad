<%@ Page Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true" CodeBehind="TerminalCopyTrigger.aspx.cs"
    Inherits="ObraTra.BelsaNixAccessManager.frmTerminalCopyTrigger" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<asp:Localize ID="Localize1" runat="server" Text="Copy triggers" Visible="false" />
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<h2><asp:Localize ID="Localize2" runat="server" Text="Copy Triggers Between Terminals" /></h2>
<table>
    <tr>
        <td><asp:Label ID="lblSourceTerminal" runat="server" Text="Source Terminal" />:</td>
        <td>
            <asp:DropDownList ID="ddlSourceTerminal" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSourceTerminal_SelectedIndexChanged" />
            <asp:RequiredFieldValidator ID="SourceTerminalRequired" runat="server" ControlToValidate="ddlSourceTerminal" ValidationGroup="copy"
                Display="Dynamic" Text="Source terminal is required." CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblDestinationTerminal" runat="server" Text="Destination Terminal" />:</td>
        <td>
            <asp:DropDownList ID="ddlDestinationTerminal" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDestinationTerminal_SelectedIndexChanged" />
            <asp:RequiredFieldValidator ID="DestinationTerminalRequired" runat="server" ControlToValidate="ddlDestinationTerminal" ValidationGroup="copy"
                Display="Dynamic" Text="Destination terminal is required." CssClass="failureNotification" />
        </td>
    </tr>
</table>
<asp:Label ID="lblWarningText" runat="server" CssClass="failureNotification"
    Text="All triggers and trigger schedules of the destination terminal are replaced by those of the source terminal." />
<h4><asp:Localize ID="Localize3" runat="server" Text="Source Triggers" /></h4>
<asp:LinkButton ID="lbtnSourceSchedule" runat="server" Text="Show schedule" CausesValidation="false" OnClick="lbtnSourceSchedule_Click" />
<asp:GridView ID="gvSourceTrigger" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceTrigger" CssClass="gridView"
    AllowPaging="True" PageSize="10" AllowSorting="True" OnSorting="gvSourceTrigger_Sorting">
    <PagerStyle CssClass="gridPager" />
    <HeaderStyle CssClass="gridHeader" />
    <AlternatingRowStyle CssClass="gridAlterRow" />
    <Columns>
        <asp:BoundField DataField="TerminalID" HeaderText="Terminal" SortExpression="TerminalID" />
        <asp:BoundField DataField="TriggerID" HeaderText="Trigger ID" SortExpression="TriggerID" />
        <asp:BoundField DataField="TriggerName" HeaderText="Trigger" SortExpression="TriggerName" />
        <asp:BoundField DataField="TriggerStatus" HeaderText="Status" SortExpression="TriggerStatus" />
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="objDataSourceTrigger" runat="server" TypeName="ObraTra.BelsaNixAccessManager.TriggerClass"
    SelectMethod="GetTriggerTermByTerminalID" OnSelecting="objDataSourceTrigger_Selecting" OnSelected="objDataSourceTrigger_Selected" />
<h4><asp:Localize ID="Localize4" runat="server" Text="Destination Triggers" /></h4>
<asp:LinkButton ID="lbtnDestinationSchedule" runat="server" Text="Show schedule" CausesValidation="false" OnClick="lbtnDestinationSchedule_Click" />
<asp:GridView ID="gvDestinationTrigger" runat="server" AutoGenerateColumns="False" DataSourceID="objDataDestinationTrigger" CssClass="gridView"
    AllowPaging="True" PageSize="10" AllowSorting="True" OnSorting="gvDestinationTrigger_Sorting">
    <PagerStyle CssClass="gridPager" />
    <HeaderStyle CssClass="gridHeader" />
    <AlternatingRowStyle CssClass="gridAlterRow" />
    <Columns>
        <asp:BoundField DataField="TerminalID" HeaderText="Terminal" SortExpression="TerminalID" />
        <asp:BoundField DataField="TriggerID" HeaderText="Trigger ID" SortExpression="TriggerID" />
        <asp:BoundField DataField="TriggerName" HeaderText="Trigger" SortExpression="TriggerName" />
        <asp:BoundField DataField="TriggerStatus" HeaderText="Status" SortExpression="TriggerStatus" />
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="objDataDestinationTrigger" runat="server" TypeName="ObraTra.BelsaNixAccessManager.TriggerClass"
    SelectMethod="GetTriggerTermByTerminalID" OnSelecting="objDataDestinationTrigger_Selecting" OnSelected="objDataDestinationTrigger_Selected" />
<asp:Button ID="btnSubmit" runat="server" Text="Copy" ValidationGroup="copy" OnClick="btnSubmit_Click" />
<asp:Button ID="btnShowPopup" runat="server" Style="display: none" CausesValidation="false" />
<cc1:ModalPopupExtender ID="mdlPopup" runat="server" TargetControlID="btnShowPopup" PopupControlID="pnlPopup" BackgroundCssClass="modalBackground" />
<asp:Panel ID="pnlPopup" runat="server" CssClass="modalPopup">
    <h3><asp:Label ID="lblPopupHeader" runat="server" Text="Trigger Schedule" /></h3>
    <uc:MessageController ID="PopupMessageController" runat="server" Visible="false" />
    <asp:Label ID="lblTerminalID" runat="server" Text="Terminal" />: <asp:TextBox ID="txtTerminalID" runat="server" ReadOnly="true" />
    <cc1:TabContainer ID="tbContainerSchedule" runat="server" ActiveTabIndex="0">
        <cc1:TabPanel ID="tbPanel1" runat="server" HeaderText="AM">
            <ContentTemplate>
                <asp:GridView ID="gvTriggerScheduleAM" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceTriggerScheduleAM" CssClass="gridView" OnRowCreated="gvTriggerScheduleAM_RowCreated">
                    <HeaderStyle CssClass="gridHeader" />
                    <Columns>
                        <asp:BoundField DataField="Day" HeaderText="Day" />
                        <asp:BoundField DataField="Time00_1" HeaderText="00:00" />
                        <asp:BoundField DataField="Time00_2" HeaderText="00:30" />
                        <asp:BoundField DataField="Time01_1" HeaderText="01:00" />
                        <asp:BoundField DataField="Time01_2" HeaderText="01:30" />
                        <asp:BoundField DataField="Time02_1" HeaderText="02:00" />
                        <asp:BoundField DataField="Time02_2" HeaderText="02:30" />
                        <asp:BoundField DataField="Time03_1" HeaderText="03:00" />
                        <asp:BoundField DataField="Time03_2" HeaderText="03:30" />
                        <asp:BoundField DataField="Time04_1" HeaderText="04:00" />
                        <asp:BoundField DataField="Time04_2" HeaderText="04:30" />
                        <asp:BoundField DataField="Time05_1" HeaderText="05:00" />
                        <asp:BoundField DataField="Time05_2" HeaderText="05:30" />
                        <asp:BoundField DataField="Time06_1" HeaderText="06:00" />
                        <asp:BoundField DataField="Time06_2" HeaderText="06:30" />
                        <asp:BoundField DataField="Time07_1" HeaderText="07:00" />
                        <asp:BoundField DataField="Time07_2" HeaderText="07:30" />
                        <asp:BoundField DataField="Time08_1" HeaderText="08:00" />
                        <asp:BoundField DataField="Time08_2" HeaderText="08:30" />
                        <asp:BoundField DataField="Time09_1" HeaderText="09:00" />
                        <asp:BoundField DataField="Time09_2" HeaderText="09:30" />
                        <asp:BoundField DataField="Time10_1" HeaderText="10:00" />
                        <asp:BoundField DataField="Time10_2" HeaderText="10:30" />
                        <asp:BoundField DataField="Time11_1" HeaderText="11:00" />
                        <asp:BoundField DataField="Time11_2" HeaderText="11:30" />
                    </Columns>
                </asp:GridView>
                <asp:ObjectDataSource ID="objDataSourceTriggerScheduleAM" runat="server" TypeName="ObraTra.BelsaNixAccessManager.frmTerminalCopyTrigger" SelectMethod="GetScheduleAM" />
            </ContentTemplate>
        </cc1:TabPanel>
        <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="PM">
            <ContentTemplate>
                <asp:GridView ID="gvTriggerSchedulePM" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceTriggerSchedulePM" CssClass="gridView" OnRowCreated="gvTriggerSchedulePM_RowCreated">
                    <HeaderStyle CssClass="gridHeader" />
                    <Columns>
                        <asp:BoundField DataField="Day" HeaderText="Day" />
                        <asp:BoundField DataField="Time12_1" HeaderText="12:00" />
                        <asp:BoundField DataField="Time12_2" HeaderText="12:30" />
                        <asp:BoundField DataField="Time13_1" HeaderText="13:00" />
                        <asp:BoundField DataField="Time13_2" HeaderText="13:30" />
                        <asp:BoundField DataField="Time14_1" HeaderText="14:00" />
                        <asp:BoundField DataField="Time14_2" HeaderText="14:30" />
                        <asp:BoundField DataField="Time15_1" HeaderText="15:00" />
                        <asp:BoundField DataField="Time15_2" HeaderText="15:30" />
                        <asp:BoundField DataField="Time16_1" HeaderText="16:00" />
                        <asp:BoundField DataField="Time16_2" HeaderText="16:30" />
                        <asp:BoundField DataField="Time17_1" HeaderText="17:00" />
                        <asp:BoundField DataField="Time17_2" HeaderText="17:30" />
                        <asp:BoundField DataField="Time18_1" HeaderText="18:00" />
                        <asp:BoundField DataField="Time18_2" HeaderText="18:30" />
                        <asp:BoundField DataField="Time19_1" HeaderText="19:00" />
                        <asp:BoundField DataField="Time19_2" HeaderText="19:30" />
                        <asp:BoundField DataField="Time20_1" HeaderText="20:00" />
                        <asp:BoundField DataField="Time20_2" HeaderText="20:30" />
                        <asp:BoundField DataField="Time21_1" HeaderText="21:00" />
                        <asp:BoundField DataField="Time21_2" HeaderText="21:30" />
                        <asp:BoundField DataField="Time22_1" HeaderText="22:00" />
                        <asp:BoundField DataField="Time22_2" HeaderText="22:30" />
                        <asp:BoundField DataField="Time23_1" HeaderText="23:00" />
                        <asp:BoundField DataField="Time23_2" HeaderText="23:30" />
                    </Columns>
                </asp:GridView>
                <asp:ObjectDataSource ID="objDataSourceTriggerSchedulePM" runat="server" TypeName="ObraTra.BelsaNixAccessManager.frmTerminalCopyTrigger" SelectMethod="GetSchedulePM" />
            </ContentTemplate>
        </cc1:TabPanel>
    </cc1:TabContainer>
    <asp:Button ID="btnPopupClose" runat="server" Text="Close" CausesValidation="false" />
</asp:Panel>
</asp:Content>
