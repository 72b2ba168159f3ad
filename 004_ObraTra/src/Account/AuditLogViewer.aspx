<%@ Page Title="Audit Log" Language="C#" MasterPageFile="~/Account/SiteAccount.Master" AutoEventWireup="true" CodeBehind="AuditLogViewer.aspx.cs" Inherits="ObraTra.Account.AuditLogViewer" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc1" %>
<asp:Content ID="BodyContent" runat="server" ContentPlaceHolderID="SubMainContent">
    <h2><asp:Localize ID="Localize1" runat="server" Text="Audit Log" /></h2>
    <uc1:MessageController ID="ucMessageBox" runat="server" Visible="false" />
    <p><asp:Localize ID="Localize2" runat="server" Text="Dates are yyyy-MM-dd; the end date is included." /></p>
    <table>
        <tr>
            <td><asp:Label ID="lblStartDate" runat="server" Text="Start date:" AssociatedControlID="txtStartDate" /></td>
            <td>
                <asp:TextBox ID="txtStartDate" runat="server" OnTextChanged="txtStartDate_TextChanged" />
                <asp:CalendarExtender ID="CalendarExtenderStartDate" runat="server" TargetControlID="txtStartDate" Format="yyyy-MM-dd" />
            </td>
            <td><asp:Label ID="lblEndDate" runat="server" Text="End date:" AssociatedControlID="txtEndDate" /></td>
            <td>
                <asp:TextBox ID="txtEndDate" runat="server" OnTextChanged="txtEndDate_TextChanged" />
                <asp:CalendarExtender ID="CalendarExtenderEndDate" runat="server" TargetControlID="txtEndDate" Format="yyyy-MM-dd" />
            </td>
            <td><asp:Button ID="btnView" runat="server" Text="View" OnClick="btnView_Click" /></td>
        </tr>
    </table>
    <%-- Bound by btnView_Click; the Selecting handler reads the dates from the text boxes. --%>
    <div id="GridViewDIVAccessManager" runat="server">
        <asp:GridView ID="gvLog" runat="server" DataSourceID="objDataSourceLog" AutoGenerateColumns="false"
            AllowPaging="true" PageSize="50" OnDataBound="gvLog_DataBound">
            <Columns>
                <asp:BoundField DataField="Timestamp" HeaderText="Time" DataFormatString="{0:yyyy-MM-dd HH:mm:ss}" />
                <asp:BoundField DataField="Title" HeaderText="Module" />
                <asp:BoundField DataField="Level" HeaderText="Level" />
                <asp:BoundField DataField="Login" HeaderText="Login" />
                <asp:BoundField DataField="Message" HeaderText="Message" />
            </Columns>
        </asp:GridView>
    </div>
    <asp:ObjectDataSource ID="objDataSourceLog" runat="server" TypeName="ObraTra.Account.AppLogClass"
        SelectMethod="GetLogByStartDateAndEndDate" OnSelecting="objDataSourceLog_Selecting" OnSelected="objDataSourceLog_Selected" />
</asp:Content>
