<%@ Page Title="Add Holidays" Language="C#" MasterPageFile="~/BelsaNixReport/Site-Report.Master" AutoEventWireup="true"
    CodeBehind="frmHolidays.aspx.cs" Inherits="ObraTra.DorleVan.frmHolidaysCls" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2>Add Holidays</h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<table>
    <tr>
        <td></td>
        <td>
            <%-- Value 1 is a single day (To Date disabled); any other value is a date range. --%>
            <asp:RadioButtonList ID="rblHolidayType" runat="server" RepeatDirection="Horizontal" AutoPostBack="true"
                OnSelectedIndexChanged="rblHolidayType_SelectedIndexChanged">
                <asp:ListItem Text="Single Day" Value="1" />
                <asp:ListItem Text="Date Range" Value="2" />
            </asp:RadioButtonList>
        </td>
    </tr>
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
            <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtDescription" WatermarkText="Description" />
            <asp:RequiredFieldValidator ID="DescriptionRequired" runat="server" ControlToValidate="txtDescription"
                ErrorMessage="Description is required." Text="*" CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td></td>
        <td><asp:CheckBox ID="chkAnnualHoliday" runat="server" Text="Annual holiday" /></td>
    </tr>
    <tr>
        <td></td>
        <td><asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" /></td>
    </tr>
</table>
<%-- gvHoliday_RowDataBound reads lblFromDate from Cells[0] and lblToDate from Cells[1]. --%>
<asp:GridView ID="gvHoliday" runat="server" AutoGenerateColumns="false" DataSourceID="objDataSourceHoliday"
    OnRowDataBound="gvHoliday_RowDataBound" EmptyDataText="No holiday">
    <Columns>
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
<asp:ObjectDataSource ID="objDataSourceHoliday" runat="server" TypeName="ObraTra.DorleVan.HolidayClass"
    SelectMethod="GetAllHoliday" OnSelecting="objDataSourceHoliday_Selecting" OnSelected="objDataSourceHoliday_Selected" />
</asp:Content>
