<%@ Page Language="C#" MasterPageFile="~/RFID/SiteRFID.Master" AutoEventWireup="true" CodeBehind="frmAlertRuleMgmt.aspx.cs"
    Inherits="ObraTra.RFID.frmAlertRuleMgmt" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="Alert Rules" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<h3><asp:Localize ID="Localize2" runat="server" Text="Add an alert rule" /></h3>
<table>
    <tr>
        <td><asp:Label ID="lblAlertType" runat="server" Text="Alert type:" /></td>
        <td>
            <asp:RadioButtonList ID="rdoListAlertType" runat="server" DataSourceID="dsAlertTypes" DataTextField="Description" DataValueField="AlertTypeID"
                AutoPostBack="true" OnSelectedIndexChanged="rdoListAlertType_SelectedIndexChanged" OnDataBound="rdoListAlertType_DataBound" />
            <asp:ObjectDataSource ID="dsAlertTypes" runat="server" TypeName="ObraTra.RFID.frmAlertRuleMgmt" SelectMethod="GetAllAlertTypes" />
        </td>
    </tr>
    <tr>
        <td>
            <asp:UpdatePanel ID="UpdatePanelConstraint" runat="server">
                <ContentTemplate>
                    <asp:Label ID="lblConstraint" runat="server" Text="Constraint:" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </td>
        <td>
            <asp:UpdatePanel ID="UpdatePanelConstraint2" runat="server">
                <ContentTemplate>
                    <asp:DropDownList ID="ddlConstraint" runat="server" />
                    <asp:TextBox ID="txtTemperature" runat="server" Visible="false" />
                    <asp:Label ID="lblTempUnit" runat="server" Text="&#xB0;c" Visible="false" />
                    <asp:RadioButtonList ID="rdoListTemperatureUnit" runat="server" RepeatDirection="Horizontal" Visible="false"
                        AutoPostBack="true" OnSelectedIndexChanged="rdoListTemperatureUnit_SelectedIndexChanged">
                        <asp:ListItem Text="Celsius" Value="Celsius" />
                        <asp:ListItem Text="Fahrenheit" Value="Fahrenheit" />
                    </asp:RadioButtonList>
                </ContentTemplate>
            </asp:UpdatePanel>
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblAlertRuleName" runat="server" Text="Alert rule name:" AssociatedControlID="txtAlertRuleName" /></td>
        <td><asp:TextBox ID="txtAlertRuleName" runat="server" MaxLength="50" /> <asp:CheckBox ID="chkEnabled" runat="server" Text="Enabled" Checked="true" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblTag" runat="server" Text="Tag:" AssociatedControlID="ddlTagName" /></td>
        <td>
            <asp:DropDownList ID="ddlTagName" runat="server" DataSourceID="dsTag" DataTextField="Name" DataValueField="TagID" AppendDataBoundItems="true">
                <asp:ListItem Text="" Value="-1" />
            </asp:DropDownList>
            <asp:ObjectDataSource ID="dsTag" runat="server" TypeName="ObraTra.RFID.frmAlertRuleMgmt" SelectMethod="GetAllTags" />
        </td>
    </tr>
    <tr><td></td><td><asp:Button ID="btnAddAlertRule" runat="server" Text="Add Alert Rule" OnClick="btnAddAlertRule_Click" /></td></tr>
</table>
<h3><asp:Localize ID="Localize3" runat="server" Text="Find alert rules" /></h3>
<table>
    <tr>
        <td><asp:Label ID="lblShowRuleForTag" runat="server" Text="Rules of tag:" AssociatedControlID="ddlShowRuleForTag" /></td>
        <td>
            <asp:DropDownList ID="ddlShowRuleForTag" runat="server" DataSourceID="dsTag" DataTextField="Name" DataValueField="TagID" AppendDataBoundItems="true"
                AutoPostBack="true" OnSelectedIndexChanged="ddlShowRuleForTag_SelectedIndexChanged">
                <asp:ListItem Text="None" Value="-1" />
                <asp:ListItem Text="All" Value="0" />
            </asp:DropDownList>
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblFindAlertRule" runat="server" Text="Alert rule name:" AssociatedControlID="txtFindAlertRule" /></td>
        <td><asp:TextBox ID="txtFindAlertRule" runat="server" /> <asp:Button ID="btnFindAlertRule" runat="server" Text="Find" OnClick="btnFindAlertRule_Click" /></td>
    </tr>
</table>
<asp:GridView ID="AlertRuleGridView" runat="server" AutoGenerateColumns="False" DataSourceID="dsAlertRuleView"
    OnSelectedIndexChanging="AlertRuleGridView_SelectedIndexChanging" OnRowUpdating="AlertRuleGridView_RowUpdating" OnRowUpdated="AlertRuleGridView_RowUpdated"
    OnRowDeleting="AlertRuleGridView_RowDeleting" OnRowDeleted="AlertRuleGridView_RowDeleted" EmptyDataText="No alert rule.">
    <Columns>
        <asp:BoundField DataField="AlertRuleID" HeaderText="ID" ReadOnly="true" />
        <asp:BoundField DataField="Name" HeaderText="Name" />
        <asp:BoundField DataField="Tag" HeaderText="Tag" />
        <asp:CheckBoxField DataField="Enabled" HeaderText="Enabled" />
        <asp:BoundField DataField="Type" HeaderText="Type" ReadOnly="true" />
        <asp:BoundField DataField="Constraint" HeaderText="Constraint" />
        <asp:CommandField ShowSelectButton="true" SelectText="Details" ShowEditButton="true" ShowDeleteButton="true" />
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="dsAlertRuleView" runat="server" TypeName="ObraTra.RFID.frmAlertRuleMgmt" SelectMethod="GetAlertRuleView"
    UpdateMethod="UpdateAlertRule" DeleteMethod="DeleteAlertRule">
    <UpdateParameters>
        <asp:Parameter Name="Name" Type="String" />
        <asp:Parameter Name="Tag" Type="String" />
        <asp:Parameter Name="Enabled" Type="Boolean" />
        <asp:Parameter Name="Constraint" Type="String" />
    </UpdateParameters>
    <DeleteParameters>
        <asp:Parameter Name="alertRuleID" Type="Int32" />
    </DeleteParameters>
</asp:ObjectDataSource>
<asp:Button ID="btnHidden" runat="server" Text="" Style="display: none" />
<cc1:ModalPopupExtender ID="mdlPopup" runat="server" TargetControlID="btnHidden" PopupControlID="pnlPopup" BackgroundCssClass="modalBackground" />
<asp:Panel ID="pnlPopup" runat="server" CssClass="modalPopup" Style="display: none">
    <uc:MessageController ID="PopupMessageController" runat="server" Visible="false" />
    <table>
        <tr>
            <td><asp:Label ID="lblPopAlertRuleID" runat="server" Text="ID:" AssociatedControlID="txtPopAlertRuleID" /></td>
            <td><asp:TextBox ID="txtPopAlertRuleID" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblPopName" runat="server" Text="Name:" AssociatedControlID="txtPopName" /></td>
            <td><asp:TextBox ID="txtPopName" runat="server" MaxLength="50" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblPopTag" runat="server" Text="Tag:" AssociatedControlID="ddlPopTag" /></td>
            <td><asp:DropDownList ID="ddlPopTag" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblPopEnabled" runat="server" Text="Enabled:" AssociatedControlID="chkPopEnabled" /></td>
            <td><asp:CheckBox ID="chkPopEnabled" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblPopAlertType" runat="server" Text="Alert type:" AssociatedControlID="txtPopAlertType" /></td>
            <td><asp:TextBox ID="txtPopAlertType" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblPopConstraint" runat="server" Text="Constraint:" AssociatedControlID="txtPopConstraint" /></td>
            <td>
                <asp:TextBox ID="txtPopConstraint" runat="server" />
                <asp:UpdatePanel ID="UpdatePanelTempType" runat="server" RenderMode="Inline">
                    <ContentTemplate>
                        <asp:Label ID="lblPopTempType" runat="server" Text="&#xB0;c" />
                        <asp:RadioButtonList ID="rdoListPopTemperatureUnit" runat="server" RepeatDirection="Horizontal"
                            AutoPostBack="true" OnSelectedIndexChanged="rdoListPopTemperatureUnit_SelectedIndexChanged">
                            <asp:ListItem Text="Celsius" Value="Celsius" Selected="True" />
                            <asp:ListItem Text="Fahrenheit" Value="Fahrenheit" />
                        </asp:RadioButtonList>
                    </ContentTemplate>
                </asp:UpdatePanel>
            </td>
        </tr>
    </table>
    <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Panel>
</asp:Content>
