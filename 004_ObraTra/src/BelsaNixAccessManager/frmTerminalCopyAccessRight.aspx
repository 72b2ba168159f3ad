<%@ Page Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true" CodeBehind="frmTerminalCopyAccessRight.aspx.cs"
    Inherits="ObraTra.BelsaNixAccessManager.frmTerminalCopyAccessRight" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<asp:Localize ID="Localize1" runat="server" Text="Copy access rights" Visible="false" />
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<h2><asp:Localize ID="Localize2" runat="server" Text="Copy Access Rights Between Terminals" /></h2>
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
    Text="All access rights of the destination terminal are replaced by those of the source terminal." />
<h4><asp:Localize ID="Localize3" runat="server" Text="Source Access Rights" /></h4>
<asp:GridView ID="gvSourceAccessRight" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceAccessRight" CssClass="gridView"
    AllowPaging="True" PageSize="10" AllowSorting="True" OnSorting="gvSourceAccessRight_Sorting" OnRowCreated="gvSourceAccessRight_RowCreated" OnRowCommand="gvSourceAccessRight_RowCommand">
    <PagerStyle CssClass="gridPager" />
    <HeaderStyle CssClass="gridHeader" />
    <AlternatingRowStyle CssClass="gridAlterRow" />
    <Columns>
        <asp:TemplateField HeaderText="Group ID">
            <ItemTemplate><asp:Label ID="lblGroupID" runat="server" Text='<%# Eval("GroupID") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Terminal">
            <ItemTemplate><asp:Label ID="lblTerminalSN" runat="server" Text='<%# Eval("TerminalSN") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Access Right" SortExpression="AccessRightName">
            <ItemTemplate><asp:Label ID="lblRightName" runat="server" Text='<%# Eval("AccessRightName") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Department" SortExpression="DepartmentName">
            <ItemTemplate><asp:Label ID="lblDepartmentName" runat="server" Text='<%# CheckNullObject(Eval("GroupMap.DepartmentMap"), "DepartmentName") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Group" SortExpression="GroupName">
            <ItemTemplate><asp:Label ID="lblGroupName" runat="server" Text='<%# CheckNullObject(Eval("GroupMap"), "GroupName") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <ItemTemplate><asp:LinkButton ID="lbtnSchedule" runat="server" CommandName="Select" CommandArgument='<%# Container.DisplayIndex %>' Text="Schedule" CausesValidation="false" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="objDataSourceAccessRight" runat="server" TypeName="ObraTra.BelsaNixAccessManager.GroupClass" SelectMethod="GetAccessRightBySearchOption"
    OnSelecting="objDataSourceAccessRight_Selecting" OnSelected="objDataSourceAccessRight_Selected" />
<h4><asp:Localize ID="Localize4" runat="server" Text="Destination Access Rights" /></h4>
<asp:GridView ID="gvDestinationAccessRight" runat="server" AutoGenerateColumns="False" DataSourceID="objDataDestinationAccessRight" CssClass="gridView"
    AllowPaging="True" PageSize="10" AllowSorting="True" OnSorting="gvDestinationAccessRight_Sorting" OnRowCreated="gvDestinationAccessRight_RowCreated" OnRowCommand="gvDestinationAccessRight_RowCommand">
    <PagerStyle CssClass="gridPager" />
    <HeaderStyle CssClass="gridHeader" />
    <AlternatingRowStyle CssClass="gridAlterRow" />
    <Columns>
        <asp:TemplateField HeaderText="Group ID">
            <ItemTemplate><asp:Label ID="lblGroupID" runat="server" Text='<%# Eval("GroupID") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Terminal">
            <ItemTemplate><asp:Label ID="lblTerminalSN" runat="server" Text='<%# Eval("TerminalSN") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Access Right" SortExpression="AccessRightName">
            <ItemTemplate><asp:Label ID="lblRightName" runat="server" Text='<%# Eval("AccessRightName") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Department" SortExpression="DepartmentName">
            <ItemTemplate><asp:Label ID="lblDepartmentName" runat="server" Text='<%# CheckNullObject(Eval("GroupMap.DepartmentMap"), "DepartmentName") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Group" SortExpression="GroupName">
            <ItemTemplate><asp:Label ID="lblGroupName" runat="server" Text='<%# CheckNullObject(Eval("GroupMap"), "GroupName") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <ItemTemplate><asp:LinkButton ID="lbtnSchedule" runat="server" CommandName="Select" CommandArgument='<%# Container.DisplayIndex %>' Text="Schedule" CausesValidation="false" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="objDataDestinationAccessRight" runat="server" TypeName="ObraTra.BelsaNixAccessManager.GroupClass" SelectMethod="GetAccessRightBySearchOption"
    OnSelecting="objDataDestinationAccessRight_Selecting" OnSelected="objDataDestinationAccessRight_Selected" />
<asp:Button ID="btnSubmit" runat="server" Text="Copy" ValidationGroup="copy" OnClick="btnSubmit_Click" />
<asp:Button ID="btnShowPopup" runat="server" Style="display: none" CausesValidation="false" />
<cc1:ModalPopupExtender ID="mdlPopup" runat="server" TargetControlID="btnShowPopup" PopupControlID="pnlPopup" BackgroundCssClass="modalBackground" />
<asp:Panel ID="pnlPopup" runat="server" CssClass="modalPopup">
    <h3><asp:Label ID="lblPopupHeader" runat="server" Text="Access Right Schedule" /></h3>
    <uc:MessageController ID="PopupMessageController" runat="server" Visible="false" />
    <asp:Label ID="lblDepartment" runat="server" Text="Department" />: <asp:TextBox ID="txtDepartment" runat="server" ReadOnly="true" />
    <asp:Label ID="lblGroup" runat="server" Text="Group" />: <asp:TextBox ID="txtGroup" runat="server" ReadOnly="true" />
    <asp:GridView ID="gvAccessRight" runat="server" AutoGenerateColumns="False" DataSourceID="objDataAccessRightSchedule" CssClass="gridView"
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
    <asp:ObjectDataSource ID="objDataAccessRightSchedule" runat="server" TypeName="ObraTra.BelsaNixAccessManager.frmTerminalCopyAccessRight" SelectMethod="GetAccessRight" />
    <asp:Button ID="btnPopupClose" runat="server" Text="Close" CausesValidation="false" />
</asp:Panel>
</asp:Content>
