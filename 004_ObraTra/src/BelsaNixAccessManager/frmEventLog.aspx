<%@ Page Title="View Event Logs" Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true"
    CodeBehind="frmEventLog.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.frmEventLog" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="Event Logs" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<p>
    <asp:Localize ID="Localize5" runat="server" Text="Total logs" /><asp:Label ID="Label7" runat="server" Text=": " />
    <asp:Label ID="lblLogCount" runat="server" />
    <asp:Button ID="btnRealTime" runat="server" Text="Real Time" CausesValidation="false" />
</p>
<fieldset>
    <legend><asp:Localize ID="Localize2" runat="server" Text="Search Options" /></legend>
    <table>
        <tr>
            <td><asp:Label ID="lblUserID" runat="server" Text="User ID" />:</td>
            <td>
                <asp:TextBox ID="txtUserID" runat="server" />
                <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender4" runat="server" TargetControlID="txtUserID" />
            </td>
            <td><asp:Label ID="lblUserName" runat="server" Text="Last Name" />:</td>
            <td>
                <asp:TextBox ID="txtUserName" runat="server" />
                <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtUserName" />
            </td>
            <td><asp:Label ID="lblFirstName" runat="server" Text="First Name" />:</td>
            <td>
                <asp:TextBox ID="txtFirstName" runat="server" />
                <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender2" runat="server" TargetControlID="txtFirstName" />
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
    <asp:Button ID="btnExport" runat="server" Text="Export" OnClick="btnExport_Click" />
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
    <asp:Localize ID="Localize3" runat="server" Text="Logs per page" /><asp:Label ID="Label3" runat="server" Text=": " />
    <asp:DropDownList ID="ddlPageSize" runat="server" />
</fieldset>
<asp:Button ID="btnEventLogShowPopup" runat="server" Style="display: none" CausesValidation="false" />
<cc1:ModalPopupExtender ID="mdlEventLogPopup" runat="server" TargetControlID="btnEventLogShowPopup" PopupControlID="pnlEventLogPopup"
    BackgroundCssClass="modalBackground" />
<asp:Panel ID="pnlEventLogPopup" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <h3><asp:Label ID="lblEventLogPopupHeader" runat="server" Text="Event Logs" /></h3>
            <table>
                <tr valign="top">
                    <td>
                        <asp:Localize ID="Localize4" runat="server" Text="Selected log" />
                        <asp:Label ID="lblEventPhoto" runat="server" Text="Event photo" Visible="false" />
                        <asp:Label ID="lblLogID" runat="server" Visible="false" /><br />
                        <asp:Image ID="imgLog" runat="server" Visible="false" AlternateText="Event photo" />
                    </td>
                    <td>
                        <asp:DetailsView ID="dvSelectedLogView" runat="server" AutoGenerateRows="False" DataSourceID="objDataSourceSelectedLog" Visible="false">
                            <Fields>
                                <asp:BoundField DataField="ID" HeaderText="Log ID" />
                                <asp:BoundField DataField="UserID" HeaderText="User ID" />
                                <asp:TemplateField HeaderText="First Name">
                                    <ItemTemplate><%# CheckNullObject(Eval("UserMap"), "FirstName") %></ItemTemplate>
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="Last Name">
                                    <ItemTemplate><%# CheckNullObject(Eval("UserMap"), "LastName") %></ItemTemplate>
                                </asp:TemplateField>
                                <asp:BoundField DataField="Department" HeaderText="Department(s)" />
                                <asp:BoundField DataField="LocalTimeStamps" HeaderText="Local Time" DataFormatString="{0:yyyy-MM-dd HH:mm:ss}" />
                                <asp:BoundField DataField="TimeStamps" HeaderText="UTC" DataFormatString="{0:yyyy-MM-dd HH:mm:ss}" />
                                <asp:BoundField DataField="CustomField1" HeaderText="Time Zone" />
                                <asp:BoundField DataField="EventID" HeaderText="Event" />
                                <asp:BoundField DataField="TerminalSN" HeaderText="Terminal" />
                                <asp:BoundField DataField="TerminalIP" HeaderText="Terminal IP" />
                                <asp:BoundField DataField="AccessMethod" HeaderText="Access Method" />
                                <asp:BoundField DataField="Remarks" HeaderText="Remark" />
                            </Fields>
                        </asp:DetailsView>
                        <asp:ObjectDataSource ID="objDataSourceSelectedLog" runat="server" TypeName="ObraTra.BelsaNixAccessManager.EventLogClass"
                            SelectMethod="GetLogByID" OnSelecting="objDataSourceSelectedLog_Selecting" OnSelected="objDataSourceSelectedLog_Selected">
                            <SelectParameters>
                                <asp:Parameter Name="pID" Type="Int32" />
                                <asp:Parameter Name="pError" />
                            </SelectParameters>
                        </asp:ObjectDataSource>
                    </td>
                    <td>
                        <asp:Label ID="lblUserPhoto" runat="server" Text="User photo" Visible="false" /><br />
                        <asp:Image ID="imgUserPhoto" runat="server" Visible="false" AlternateText="User photo" />
                    </td>
                </tr>
            </table>
            <asp:Label ID="Label4" runat="server" Text="Logs found: " /><asp:Label ID="lblLogCountBySearchOption" runat="server" />
            <div id="GridViewDIVUser" runat="server">
                <asp:GridView ID="gvLog" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceEventLog" CssClass="gridView"
                    DataKeyNames="TimeStamps,TerminalSN,UserID,ID" AllowPaging="True" AllowSorting="True"
                    OnSorting="gvUser_Sorting" OnSelectedIndexChanged="gvLog_SelectedIndexChanged">
                    <PagerStyle CssClass="gridPager" />
                    <HeaderStyle CssClass="gridHeader" />
                    <AlternatingRowStyle CssClass="gridAlterRow" />
                    <Columns>
                        <asp:CommandField ShowSelectButton="True" SelectText="View" />
                        <asp:BoundField DataField="UserID" HeaderText="User ID" SortExpression="UserID" />
                        <asp:TemplateField HeaderText="First Name">
                            <ItemTemplate><%# CheckNullObject(Eval("UserMap"), "FirstName") %></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Last Name">
                            <ItemTemplate><%# CheckNullObject(Eval("UserMap"), "LastName") %></ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="Department" HeaderText="Department(s)" />
                        <asp:BoundField DataField="LocalTimeStamps" HeaderText="Date/Time" SortExpression="LocalTimeStamps" DataFormatString="{0:yyyy-MM-dd HH:mm:ss}" />
                        <asp:BoundField DataField="EventID" HeaderText="Event" SortExpression="EventID" />
                        <asp:BoundField DataField="TerminalSN" HeaderText="Terminal" SortExpression="TerminalSN" />
                        <asp:BoundField DataField="Remarks" HeaderText="Remark" />
                    </Columns>
                </asp:GridView>
            </div>
            <asp:ObjectDataSource ID="objDataSourceEventLog" runat="server" TypeName="ObraTra.BelsaNixAccessManager.EventLogClass"
                SelectMethod="GetAllLogs" SelectCountMethod="GetLogCount" EnablePaging="True"
                StartRowIndexParameterName="pStartIndex" MaximumRowsParameterName="pPageSize"
                OnSelecting="objDataSourceEventLog_Selecting" OnSelected="objDataSourceEventLog_Selected">
                <SelectParameters>
                    <asp:Parameter Name="pSortExpression" Type="String" />
                    <asp:Parameter Name="pSortDirection" Type="String" />
                    <asp:Parameter Name="pUserID" Type="String" />
                    <asp:Parameter Name="pUserName" Type="String" />
                    <asp:Parameter Name="pFirstName" Type="String" />
                    <asp:Parameter Name="pStartDate" />
                    <asp:Parameter Name="pEndDate" />
                    <asp:Parameter Name="pTerminalSN" Type="String" />
                    <asp:Parameter Name="pDepartment" Type="String" />
                    <asp:Parameter Name="pEvent" Type="String" />
                    <asp:Parameter Name="pStartIndex" Type="Int32" />
                    <asp:Parameter Name="pPageSize" Type="Int32" />
                    <asp:Parameter Name="pError" />
                </SelectParameters>
            </asp:ObjectDataSource>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:Button ID="btnEventLogPopupClose" runat="server" Text="Close" CausesValidation="false" OnClick="btnEventLogPopupClose_Click" />
</asp:Panel>
<asp:Button ID="btnShowPopup" runat="server" Style="display: none" CausesValidation="false" />
<cc1:ModalPopupExtender ID="mdlPopup" runat="server" TargetControlID="btnShowPopup" PopupControlID="pnlPopup" BackgroundCssClass="modalBackground" />
<asp:Panel ID="pnlPopup" runat="server" CssClass="modalPopup">
    <asp:Label ID="Label1" runat="server" Text="Please wait..." />
    <asp:Button ID="btnClose" runat="server" Text="Close" CausesValidation="false" />
</asp:Panel>
</asp:Content>
