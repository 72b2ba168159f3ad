<%@ Page Title="Edit/Delete Server" Language="C#" MasterPageFile="~/Account/SiteAccount.Master" AutoEventWireup="true" CodeBehind="EditServerSetup.aspx.cs" Inherits="ObraTra.Account.EditServerSetup" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc1" %>
<asp:Content ID="BodyContent" runat="server" ContentPlaceHolderID="SubMainContent">
    <h2><asp:Localize ID="Localize1" runat="server" Text="Edit/Delete Server" /></h2>
    <uc1:MessageController ID="ucMessageBox" runat="server" Visible="false" />
    <%-- One row per terminal group (server). Edit opens the popup (command Select1, argument = row
         index); Delete asks first: Localize(...) is replaced with the "msg" resource at render. --%>
    <asp:GridView ID="gvServerList" runat="server" DataSourceID="objDataSourceServerList" AutoGenerateColumns="false"
        DataKeyNames="Terminal_Group" AllowSorting="true" OnRowCommand="gvServerList_RowCommand"
        OnSorting="gvServerList_Sorting" OnRowDeleting="gvServerList_RowDeleting">
        <Columns>
            <asp:TemplateField HeaderText="ID" SortExpression="Terminal_GroupID">
                <ItemTemplate><asp:Label ID="lblID" runat="server" Text='<%# Eval("Terminal_GroupID") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Terminal Group" SortExpression="Terminal_Group">
                <ItemTemplate><asp:Label ID="lblTerminalGroup" runat="server" Text='<%# Eval("Terminal_Group") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="access_server_ip" HeaderText="Server IP" SortExpression="access_server_ip" />
            <asp:TemplateField HeaderText="Select Method" SortExpression="apb_method">
                <ItemTemplate><%# ConvertSelectMethod(Convert.ToInt32(Eval("apb_method"))) %></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="timezone" HeaderText="Timezone" SortExpression="timezone" />
            <asp:BoundField DataField="sntp_server" HeaderText="Time Server" SortExpression="sntp_server" />
            <asp:BoundField DataField="agent_server_ip" HeaderText="Agent IP" SortExpression="agent_server_ip" />
            <asp:BoundField DataField="agent_port" HeaderText="Port" SortExpression="agent_port" />
            <asp:BoundField DataField="agent_end_point" HeaderText="End Point" SortExpression="agent_end_point" />
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Select1" CommandArgument='<%# Container.DisplayIndex %>' Text="Edit" CausesValidation="false" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" Text="Delete" CausesValidation="false"
                        OnClientClick="return confirm('Localize(msg)');" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:ObjectDataSource ID="objDataSourceServerList" runat="server" TypeName="ObraTra.BelsaNixAccessManager.TerminalClass"
        SelectMethod="GetAllTerminalSettings" DeleteMethod="DeleteTerminalSetting"
        OnSelecting="objDataSourceServerList_Selecting" OnSelected="objDataSourceServerList_Selected"
        OnDeleting="objDataSourceServerList_Deleting" OnDeleted="objDataSourceServerList_Deleted">
        <DeleteParameters>
            <asp:Parameter Name="pTerminalGroup" Type="String" />
        </DeleteParameters>
    </asp:ObjectDataSource>

    <%-- The edit popup: shown by gvServerList_RowCommand; the hidden button is the popup's target. --%>
    <asp:Button ID="btnShowPopup" runat="server" Style="display: none" />
    <asp:ModalPopupExtender ID="mdlPopup" runat="server" TargetControlID="btnShowPopup" PopupControlID="pnlPopup"
        BackgroundCssClass="modalBackground" />
    <asp:Panel ID="pnlPopup" runat="server" Style="display: none" CssClass="modalPopup">
        <h3><asp:Label ID="lblPopupHeader" runat="server" Text="Edit Server" /></h3>
        <uc1:MessageController ID="PopupMessageController" runat="server" Visible="false" />
        <p><asp:Localize ID="Localize2" runat="server" Text="Terminal group settings" /></p>
        <table>
            <tr>
                <td><asp:Label ID="lblTerminalGroup" runat="server" Text="Terminal group:" AssociatedControlID="txtTerminalGroup" /></td>
                <td>
                    <asp:TextBox ID="txtTerminalGroup" runat="server" />
                    <asp:Label ID="lblTermGrpID" runat="server" Style="display: none" />
                </td>
            </tr>
            <tr>
                <td><asp:Label ID="lblServerIP" runat="server" Text="Server IP address:" AssociatedControlID="txtServerIPAddress" /></td>
                <td>
                    <asp:TextBox ID="txtServerIPAddress" runat="server" />
                    <asp:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender3" runat="server" TargetControlID="txtServerIPAddress" />
                    <asp:RequiredFieldValidator ID="IPAddressRequired" runat="server" ControlToValidate="txtServerIPAddress"
                        ValidationGroup="Server" Display="Dynamic" CssClass="failureNotification" Text="*" />
                </td>
            </tr>
            <tr>
                <td><asp:Label ID="lblSelectMethod" runat="server" Text="Select method:" AssociatedControlID="ddlSelectMethod" /></td>
                <td>
                    <asp:DropDownList ID="ddlSelectMethod" runat="server" />
                    <asp:RequiredFieldValidator ID="SelectMethodRequired" runat="server" ControlToValidate="ddlSelectMethod"
                        ValidationGroup="Server" Display="Dynamic" CssClass="failureNotification" Text="*" />
                </td>
            </tr>
            <tr>
                <td colspan="2"><b><asp:Localize ID="Localize3" runat="server" Text="Time" /></b></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblTimezone" runat="server" Text="Timezone:" AssociatedControlID="ddlTimezone" /></td>
                <td><asp:DropDownList ID="ddlTimezone" runat="server" /></td>
            </tr>
            <tr>
                <td><asp:CheckBox ID="chkSNTPServer" runat="server" Text="Time server:" /></td>
                <td>
                    <asp:TextBox ID="txtSNTPServer" runat="server" />
                    <asp:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtSNTPServer" />
                </td>
            </tr>
            <tr>
                <td colspan="2"><b><asp:Localize ID="Localize4" runat="server" Text="Agent" /></b></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label1" runat="server" Text="Agent IP address:" AssociatedControlID="txtAgentIPAddress" /></td>
                <td>
                    <asp:TextBox ID="txtAgentIPAddress" runat="server" />
                    <asp:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender2" runat="server" TargetControlID="txtAgentIPAddress" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtAgentIPAddress"
                        ValidationGroup="Server" Display="Dynamic" CssClass="failureNotification" Text="*" />
                </td>
            </tr>
            <tr>
                <td><asp:Label ID="lblMagicString" runat="server" Text="Magic string:" AssociatedControlID="txtMagicString" /></td>
                <td><asp:TextBox ID="txtMagicString" runat="server" TextMode="Password" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblServerPort" runat="server" Text="Port:" AssociatedControlID="txtServerPort" /></td>
                <td>
                    <asp:TextBox ID="txtServerPort" runat="server" />
                    <asp:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender5" runat="server" TargetControlID="txtServerPort" />
                    <asp:RequiredFieldValidator ID="serverPortRequired" runat="server" ControlToValidate="txtServerPort"
                        ValidationGroup="Server" Display="Dynamic" CssClass="failureNotification" Text="*" />
                    <asp:RegularExpressionValidator ID="PortValidator" runat="server" ControlToValidate="txtServerPort"
                        ValidationExpression="\d{1,5}" ValidationGroup="Server" Display="Dynamic" CssClass="failureNotification" Text="Digits only" />
                </td>
            </tr>
            <tr>
                <td><asp:Label ID="lblEndPoint" runat="server" Text="End point:" AssociatedControlID="txtEndPoint" /></td>
                <td>
                    <asp:TextBox ID="txtEndPoint" runat="server" />
                    <asp:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender6" runat="server" TargetControlID="txtEndPoint" />
                </td>
            </tr>
        </table>
        <asp:Button ID="btnPopupUpdate" runat="server" Text="Update" ValidationGroup="Server" OnClick="btnUpdate_Click" />
        <asp:Button ID="btnPopupClose" runat="server" Text="Close" CausesValidation="false" OnClick="btnCancel_Click" />
    </asp:Panel>
</asp:Content>
