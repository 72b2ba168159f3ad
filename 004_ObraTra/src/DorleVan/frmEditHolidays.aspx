<%@ Page Title="View/Edit Holidays" Language="C#" MasterPageFile="~/BelsaNixReport/Site-Report.Master" AutoEventWireup="true"
    CodeBehind="frmEditHolidays.aspx.cs" Inherits="ObraTra.DorleVan.frmEditHolidays" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2>View/Edit Holidays</h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<table>
    <tr>
        <td><asp:Label ID="lblFromDate" runat="server" Text="From Date" AssociatedControlID="txtFromDate" />:</td>
        <td>
            <asp:TextBox ID="txtFromDate" runat="server" />
            <cc1:CalendarExtender ID="CalendarExtenderFromDate" runat="server" TargetControlID="txtFromDate" Format="yyyy-MM-dd" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblToDate" runat="server" Text="To Date" AssociatedControlID="txtToDate" />:</td>
        <td>
            <asp:TextBox ID="txtToDate" runat="server" />
            <cc1:CalendarExtender ID="CalendarExtenderToDate" runat="server" TargetControlID="txtToDate" Format="yyyy-MM-dd" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblDescription" runat="server" Text="Description" AssociatedControlID="txtDescription" />:</td>
        <td>
            <asp:TextBox ID="txtDescription" runat="server" />
            <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender4" runat="server" TargetControlID="txtDescription" WatermarkText="Description" />
        </td>
    </tr>
    <tr>
        <td></td>
        <td><asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" /></td>
    </tr>
</table>
<%-- Column order is read by the code: 0 selection, 1 hidden holiday ID (lblHolID), 2 lblFromDate, 3 lblToDate. --%>
<asp:GridView ID="gvHoliday" runat="server" AutoGenerateColumns="false" DataSourceID="objDataSourceHoliday"
    OnRowCreated="gvHoliday_RowCreated" OnRowDataBound="gvHoliday_RowDataBound">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chkGridview" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="ID">
            <ItemTemplate><asp:Label ID="lblHolID" runat="server" Text='<%# Eval("Hol_ID") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="From Date">
            <ItemTemplate><asp:Label ID="lblFromDate" runat="server" Text='<%# Eval("Start_Date") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="To Date">
            <ItemTemplate><asp:Label ID="lblToDate" runat="server" Text='<%# Eval("End_Date") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="Description" HeaderText="Description" />
        <asp:BoundField DataField="Duration" HeaderText="Duration" />
        <asp:BoundField DataField="Annual_Holiday" HeaderText="Annual" />
    </Columns>
</asp:GridView>
<asp:Button ID="btnRemove" runat="server" Text="Remove" OnClick="btnRemove_Click" />
<asp:ObjectDataSource ID="objDataSourceHoliday" runat="server" TypeName="ObraTra.DorleVan.HolidayClass"
    SelectMethod="GetHolidayBySearchOption" OnSelecting="objDataSourceHoliday_Selecting" OnSelected="objDataSourceHoliday_Selected" />
</asp:Content>
