<%@ Page Language="C#" MasterPageFile="~/RFID/SiteRFID.Master" AutoEventWireup="true" CodeBehind="frmAlert.aspx.cs"
    Inherits="ObraTra.RFID.frmAlert" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="Alert Panel" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<cc1:TabContainer ID="tbContainerAlertPage" runat="server" ActiveTabIndex="0" OnActiveTabChanged="tbContainerAlertPage_ActiveTabChanged">
    <cc1:TabPanel ID="tbPanelTagView" runat="server" HeaderText="Tags">
        <ContentTemplate>
            <asp:UpdatePanel ID="UpdatePanelTag" runat="server">
                <ContentTemplate>
                    <asp:GridView ID="TagGridView" runat="server" AutoGenerateColumns="False" DataSourceID="dsTagView"
                        OnRowDataBound="TagGridView_RowDataBound" EmptyDataText="No tag.">
                        <Columns>
                            <asp:ImageField DataImageUrlField="AlertImageUrl" HeaderText="Alert" />
                            <asp:BoundField DataField="TagNumber" HeaderText="Tag Number" />
                            <asp:BoundField DataField="Name" HeaderText="Name" />
                            <asp:BoundField DataField="Description" HeaderText="Description" />
                            <asp:BoundField DataField="Type" HeaderText="Type" />
                            <asp:BoundField DataField="Asset" HeaderText="Asset" />
                            <asp:BoundField DataField="Time" HeaderText="Last Online" />
                        </Columns>
                    </asp:GridView>
                    <asp:Timer ID="TimerPollTag" runat="server" Interval="5000" OnTick="TagTimerTick" />
                </ContentTemplate>
            </asp:UpdatePanel>
            <asp:ObjectDataSource ID="dsTagView" runat="server" TypeName="ObraTra.RFID.frmAlert" SelectMethod="GetTagView" />
        </ContentTemplate>
    </cc1:TabPanel>
    <cc1:TabPanel ID="tbPanelAlertView" runat="server" HeaderText="Pending Alerts">
        <ContentTemplate>
            <asp:UpdatePanel ID="UpdatePanelAlert" runat="server">
                <ContentTemplate>
                    <asp:GridView ID="AlertGridView" runat="server" AutoGenerateColumns="False" DataSourceID="dsPendingAlerts"
                        OnRowDeleting="AlertGridView_RowDeleting" EmptyDataText="No pending alert.">
                        <Columns>
                            <asp:BoundField DataField="AlertID" HeaderText="ID" />
                            <asp:BoundField DataField="AlertRule" HeaderText="Alert Rule" />
                            <asp:BoundField DataField="AlertType" HeaderText="Type" />
                            <asp:BoundField DataField="Tag" HeaderText="Tag" />
                            <asp:BoundField DataField="Asset" HeaderText="Asset" />
                            <asp:BoundField DataField="Users" HeaderText="Users" />
                            <asp:BoundField DataField="Constraint" HeaderText="Constraint" />
                            <asp:BoundField DataField="ExceededValue" HeaderText="Value" />
                            <asp:BoundField DataField="FirstTime" HeaderText="First" DataFormatString="{0:yyyy-MM-dd HH:mm:ss}" />
                            <asp:BoundField DataField="LastTime" HeaderText="Last" DataFormatString="{0:yyyy-MM-dd HH:mm:ss}" />
                            <asp:CommandField ShowDeleteButton="true" DeleteText="Close" />
                        </Columns>
                    </asp:GridView>
                    <asp:Timer ID="TimerPollAlert" runat="server" Interval="5000" OnTick="AlertTimerTick" />
                </ContentTemplate>
            </asp:UpdatePanel>
            <asp:ObjectDataSource ID="dsPendingAlerts" runat="server" TypeName="ObraTra.RFID.frmAlert" SelectMethod="GetAllPendingAlert"
                DeleteMethod="DeactivateAlert">
                <DeleteParameters>
                    <asp:Parameter Name="alertID" Type="Int32" />
                </DeleteParameters>
            </asp:ObjectDataSource>
        </ContentTemplate>
    </cc1:TabPanel>
</cc1:TabContainer>
</asp:Content>
