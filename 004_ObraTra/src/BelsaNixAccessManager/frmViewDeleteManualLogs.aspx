<%@ Page Title="View/Delete Manual Logs" Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true"
    CodeBehind="frmViewDeleteManualLogs.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.frmViewDeleteManualLogs" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="View/Delete Manual Logs" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<fieldset>
    <legend><asp:Localize ID="Localize2" runat="server" Text="Search Options" /></legend>
    <table>
        <tr>
            <td><asp:Label ID="lblUserID" runat="server" Text="User ID" />:</td>
            <td>
                <asp:TextBox ID="txtUserID" runat="server" />
                <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender4" runat="server" TargetControlID="txtUserID" WatermarkText="User ID" />
            </td>
            <td><asp:Label ID="lblUserName" runat="server" Text="Last Name" />:</td>
            <td>
                <asp:TextBox ID="txtUserName" runat="server" />
                <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtUserName" WatermarkText="Last name" />
            </td>
            <td><asp:Label ID="lblFirstName" runat="server" Text="First Name" />:</td>
            <td>
                <asp:TextBox ID="txtFirstName" runat="server" />
                <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender2" runat="server" TargetControlID="txtFirstName" WatermarkText="First name" />
            </td>
        </tr>
    </table>
    <table id="SecondRow" runat="server">
        <tr>
            <td><asp:Label ID="lblPeriod" runat="server" Text="Period" />:</td>
            <td><asp:DropDownList ID="ddlPeriod" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPeriod_SelectedIndexChanged" /></td>
            <td><asp:Label ID="Label2" runat="server" Text="or" /></td>
            <td><asp:Label ID="lblStartDate" runat="server" Text="Start Date" />:</td>
            <td>
                <asp:TextBox ID="txtStartDate" runat="server" />
                <cc1:CalendarExtender ID="CalendarExtenderStartDate" runat="server" TargetControlID="txtStartDate" Format="yyyy-MM-dd" />
            </td>
            <td><asp:Label ID="lblEndDate" runat="server" Text="End Date" />:</td>
            <td>
                <asp:TextBox ID="txtEndDate" runat="server" />
                <cc1:CalendarExtender ID="CalendarExtenderEndDate" runat="server" TargetControlID="txtEndDate" Format="yyyy-MM-dd" />
            </td>
        </tr>
    </table>
    <table id="ThirdRow" runat="server">
        <tr>
            <td><asp:Label ID="lblTerminal" runat="server" Text="Terminal" />:</td>
            <td><asp:DropDownList ID="ddlTerminal" runat="server" /></td>
            <td><asp:Label ID="lblDepartment" runat="server" Text="Department" />:</td>
            <td><asp:DropDownList ID="ddlDepartment" runat="server" /></td>
            <td><asp:Label ID="lblEvebt" runat="server" Text="Event" />:</td>
            <td><asp:DropDownList ID="ddlEvent" runat="server" /></td>
        </tr>
    </table>
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
</fieldset>
<asp:GridView ID="gvLog" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceLog" CssClass="gridView"
    AllowPaging="True" PageSize="20" AllowSorting="True" OnSorting="gvLog_Sorting" OnRowCreated="gvLog_RowCreated" OnRowDeleting="gvLog_RowDeleting">
    <PagerStyle CssClass="gridPager" />
    <HeaderStyle CssClass="gridHeader" />
    <AlternatingRowStyle CssClass="gridAlterRow" />
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chkGridview" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="ID">
            <ItemTemplate><asp:Label ID="lblID" runat="server" Text='<%# Eval("ID") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="UserID" HeaderText="User ID" SortExpression="UserID" />
        <asp:TemplateField HeaderText="First Name">
            <ItemTemplate><%# CheckNullObject(Eval("UserMap"), "FirstName") %></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Last Name">
            <ItemTemplate><%# CheckNullObject(Eval("UserMap"), "LastName") %></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="LocalTimeStamps" HeaderText="Date/Time" SortExpression="LocalTimeStamps" DataFormatString="{0:yyyy-MM-dd HH:mm:ss}" />
        <asp:BoundField DataField="EventID" HeaderText="Event" SortExpression="EventID" />
        <asp:BoundField DataField="TerminalSN" HeaderText="Terminal" SortExpression="TerminalSN" />
        <asp:BoundField DataField="Remarks" HeaderText="Remark" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" CausesValidation="false" Text="Delete"
                    OnClientClick="return confirm('Localize(msg)');" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:Panel ID="Panel1" runat="server">
    <asp:Button ID="btnRemove" runat="server" Text="Remove Selected" CausesValidation="false" OnClick="btnRemove_Click"
        OnClientClick="return confirm('Localize(msg)');" />
</asp:Panel>
<asp:ObjectDataSource ID="objDataSourceLog" runat="server" TypeName="ObraTra.BelsaNixAccessManager.EventLogClass"
    SelectMethod="GetAllManualLogs" DeleteMethod="DeleteLogsByID" OnSelecting="objDataSourceLog_Selecting">
    <SelectParameters>
        <asp:Parameter Name="pSortExpression" Type="String" />
        <asp:Parameter Name="pSortDirection" Type="String" />
        <asp:Parameter Name="pAccessMethod" Type="String" />
        <asp:Parameter Name="pUserID" Type="String" />
        <asp:Parameter Name="pUserName" Type="String" />
        <asp:Parameter Name="pFirstName" Type="String" />
        <asp:Parameter Name="pStartDate" />
        <asp:Parameter Name="pEndDate" />
        <asp:Parameter Name="pTerminalSN" Type="String" />
        <asp:Parameter Name="pDepartment" Type="String" />
        <asp:Parameter Name="pEvent" Type="String" />
        <asp:Parameter Name="pError" />
    </SelectParameters>
    <DeleteParameters>
        <asp:Parameter Name="pID" Type="Int32" />
        <asp:Parameter Name="pError" />
    </DeleteParameters>
</asp:ObjectDataSource>
</asp:Content>
