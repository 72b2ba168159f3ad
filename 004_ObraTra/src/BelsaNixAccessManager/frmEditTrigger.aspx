<%@ Page Title="Edit Triggers" Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true"
    CodeBehind="frmEditTrigger.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.frmEditTrigger" %>

<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="Edit Triggers" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<fieldset>
    <legend><asp:Localize ID="Localize2" runat="server" Text="Search" /></legend>
    <asp:Label ID="lblTerminal" runat="server" Text="Terminal" />:
    <asp:DropDownList ID="ddlTerminal" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="Search" CausesValidation="false" OnClick="btnSearch_Click" />
</fieldset>
<asp:GridView ID="gvTrigger" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceTrigger" CssClass="gridView"
    AllowPaging="True" PageSize="20" AllowSorting="True" OnSorting="gvTrigger_Sorting" OnRowUpdating="gvTrigger_RowUpdating">
    <PagerStyle CssClass="gridPager" />
    <HeaderStyle CssClass="gridHeader" />
    <AlternatingRowStyle CssClass="gridAlterRow" />
    <Columns>
        <asp:TemplateField HeaderText="Terminal" SortExpression="TerminalID">
            <ItemTemplate><asp:Label ID="lblTerminalID" runat="server" Text='<%# Eval("TerminalID") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Trigger" SortExpression="TriggerID">
            <ItemTemplate><asp:Label ID="lblTriggerID" runat="server" Text='<%# ConvertTriggerID((int)Eval("TriggerID")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Trigger Name" SortExpression="TriggerName">
            <ItemTemplate><asp:Label ID="lblTriggerName" runat="server" Text='<%# Eval("TriggerName") %>' /></ItemTemplate>
            <EditItemTemplate>
                <asp:TextBox ID="gvEditTriggerName" runat="server" MaxLength="20" Text='<%# Eval("TriggerName") %>' />
                <asp:RequiredFieldValidator ID="TriggerNameRequired" runat="server" ControlToValidate="gvEditTriggerName" ValidationGroup="edit"
                    Display="Dynamic" Text="<%$ Resources:msgTriggerName %>" CssClass="failureNotification" />
                <asp:RegularExpressionValidator ID="TriggerNameLength" runat="server" ControlToValidate="gvEditTriggerName" ValidationGroup="edit"
                    ValidationExpression="^[\s\S]{0,20}$" Display="Dynamic" Text="<%$ Resources:msgLength %>" CssClass="failureNotification" />
            </EditItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Status" SortExpression="TriggerStatus">
            <ItemTemplate><asp:Label ID="lblStatus" runat="server" Text='<%# ConvertStatus((int)Eval("TriggerStatus")) %>' /></ItemTemplate>
            <EditItemTemplate>
                <asp:DropDownList ID="ddlEditStatus" runat="server" DataSourceID="objDataSourceEditStatus" DataTextField="statusDisplay"
                    DataValueField="statusValue" SelectedValue='<%# Eval("TriggerStatus").ToString() %>' />
                <asp:RequiredFieldValidator ID="StatusRequired" runat="server" ControlToValidate="ddlEditStatus" ValidationGroup="edit"
                    Display="Dynamic" Text="*" CssClass="failureNotification" />
            </EditItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <ItemTemplate>
                <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="Edit" CausesValidation="false" Text="Edit" />
            </ItemTemplate>
            <EditItemTemplate>
                <asp:LinkButton ID="lbtnUpdate" runat="server" CommandName="Update" ValidationGroup="edit" Text="Save" />
                <asp:LinkButton ID="lbtnCancel" runat="server" CommandName="Cancel" CausesValidation="false" Text="Cancel" />
            </EditItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="objDataSourceTrigger" runat="server" TypeName="ObraTra.BelsaNixAccessManager.TriggerClass"
    SelectMethod="GetTriggerTermByTerminalID" UpdateMethod="UpdateTriggerTerm"
    OnSelecting="objDataSourceTrigger_Selecting" OnSelected="objDataSourceTrigger_Selected"
    OnUpdating="objDataSourceTrigger_Updating" OnUpdated="objDataSourceTrigger_Updated">
    <SelectParameters>
        <asp:Parameter Name="pSortExpression" Type="String" />
        <asp:Parameter Name="pSortDirection" Type="String" />
        <asp:Parameter Name="pTerminalSN" Type="String" />
        <asp:Parameter Name="pError" />
    </SelectParameters>
    <UpdateParameters>
        <asp:Parameter Name="pTerminalSN" Type="String" />
        <asp:Parameter Name="pTriggerID" Type="Int32" />
        <asp:Parameter Name="pTriggerName" Type="String" />
        <asp:Parameter Name="pStatus" Type="Int32" />
        <asp:Parameter Name="pError" />
    </UpdateParameters>
</asp:ObjectDataSource>
<asp:ObjectDataSource ID="objDataSourceEditStatus" runat="server" TypeName="ObraTra.BelsaNixAccessManager.frmEditTrigger"
    SelectMethod="GetEditStatus" />
</asp:Content>
