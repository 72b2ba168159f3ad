<%@ Page Title="Data Import" Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true"
    CodeBehind="Import.aspx.cs" Inherits="ObraTra.BelsaNixAccessManager.frmImport" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2><asp:Localize ID="Localize1" runat="server" Text="Data Import" /></h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<cc1:TabContainer ID="tbContainerImport" runat="server" ActiveTabIndex="0">
    <cc1:TabPanel ID="tbPanel1" runat="server" HeaderText="Load File">
        <ContentTemplate>
            <fieldset>
                <legend><asp:Localize ID="Localize2" runat="server" Text="Separator" /></legend>
                <asp:RadioButtonList ID="rblSeparator" runat="server" RepeatDirection="Horizontal" />
                <asp:TextBox ID="txtOther" runat="server" MaxLength="1" Width="30px" />
                <asp:CheckBox ID="chkFirstColumnHeader" runat="server" Text="First row holds the column names" Checked="true" />
            </fieldset>
            <fieldset>
                <legend><asp:Localize ID="Localize3" runat="server" Text="File" /></legend>
                <asp:FileUpload ID="FileUploadControl" runat="server" />
                <asp:Button ID="btnLoad" runat="server" Text="Load" CausesValidation="false" OnClick="btnLoad_Click" />
            </fieldset>
            <h3><asp:Localize ID="Localize4" runat="server" Text="File Data" /></h3>
            <div id="GridViewDIVCSVData" runat="server">
                <asp:GridView ID="gvCSVData" runat="server" AutoGenerateColumns="True" DataSourceID="ObjectDataSourceCSVData" CssClass="gridView">
                    <HeaderStyle CssClass="gridHeader" />
                    <AlternatingRowStyle CssClass="gridAlterRow" />
                </asp:GridView>
            </div>
            <asp:ObjectDataSource ID="ObjectDataSourceCSVData" runat="server" TypeName="ObraTra.BelsaNixAccessManager.frmImport"
                SelectMethod="GetDatasetByFileName" OnSelecting="ObjectDataSourceCSVData_Selecting" OnSelected="ObjectDataSourceCSVData_Selected">
                <SelectParameters>
                    <asp:Parameter Name="pFileName" Type="String" />
                    <asp:Parameter Name="pSeparator" Type="String" />
                    <asp:Parameter Name="pFirstColumnHeader" Type="Boolean" />
                    <asp:Parameter Name="pError" />
                </SelectParameters>
            </asp:ObjectDataSource>
        </ContentTemplate>
    </cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Mapping And Setting">
        <ContentTemplate>
            <fieldset>
                <legend>User ID</legend>
                <asp:CheckBox ID="chkAutoGenerateUserID" runat="server" Text="Generate user IDs" AutoPostBack="true"
                    OnCheckedChanged="chkAutoGenerateUserID_CheckedChanged" />
                <asp:DropDownList ID="ddlPrefix" runat="server" />
                <asp:TextBox ID="txtStartNumber" runat="server" MaxLength="9" />
                <cc1:TextBoxWatermarkExtender ID="txtExtenderStartNumber" runat="server" TargetControlID="txtStartNumber" />
            </fieldset>
            <fieldset>
                <legend><asp:Localize ID="Localize5" runat="server" Text="Column Mapping" /></legend>
                <table>
                    <tr>
                        <td><asp:Label ID="lblUserID" runat="server" Text="User ID" />:</td>
                        <td><asp:DropDownList ID="ddlUserID" runat="server" /></td>
                        <td><asp:Label ID="lblFirstName" runat="server" Text="First Name" />:</td>
                        <td><asp:DropDownList ID="ddlFirstName" runat="server" /></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblPassword" runat="server" Text="Password" />:</td>
                        <td><asp:DropDownList ID="ddlPassword" runat="server" /></td>
                        <td><asp:Label ID="lblOtherName" runat="server" Text="Other Name" />:</td>
                        <td><asp:DropDownList ID="ddlOtherName" runat="server" /></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblLastName" runat="server" Text="Last Name" />:</td>
                        <td><asp:DropDownList ID="ddlLastName" runat="server" /></td>
                        <td><asp:Label ID="lblCardSN" runat="server" Text="Card SN" />:</td>
                        <td><asp:DropDownList ID="ddlCardSN" runat="server" /></td>
                    </tr>
                </table>
            </fieldset>
            <h3><asp:Localize ID="Localize6" runat="server" Text="Settings Of The Imported Users" /></h3>
            <cc1:TabContainer ID="TabContainerImportUserSetting" runat="server" ActiveTabIndex="0">
                <cc1:TabPanel ID="TabPanelGeneral" runat="server" HeaderText="General">
                    <ContentTemplate>
                        <table>
                            <tr>
                                <td><asp:Label ID="lblFPSecurityLevel" runat="server" Text="Fingerprint Security Level" />:</td>
                                <td><asp:DropDownList ID="ddlFPSecurityLevel" runat="server" /></td>
                            </tr>
                            <tr>
                                <td><asp:Label ID="lblAdminLevel" runat="server" Text="Admin Level" />:</td>
                                <td><asp:DropDownList ID="ddlAdminLevel" runat="server" /></td>
                            </tr>
                            <tr>
                                <td><asp:Label ID="lblCardType" runat="server" Text="Card Type" />:</td>
                                <td>
                                    <asp:DropDownList ID="ddlCardType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCardType_SelectedIndexChanged" />
                                    <asp:CheckBox ID="chkHDNotFromBelsanix" runat="server" Text="HID card numbers in decimal" AutoPostBack="true"
                                        OnCheckedChanged="chkHDNotFromBelsanix_CheckedChanged" />
                                </td>
                            </tr>
                            <tr>
                                <td><asp:Label ID="lblHIDSite" runat="server" Text="HID Site Code Column" />:</td>
                                <td>
                                    <asp:DropDownList ID="ddlHIDsite" runat="server" Enabled="false" />
                                    <asp:RadioButtonList ID="HIDListType" runat="server" RepeatDirection="Horizontal" Enabled="false">
                                        <asp:ListItem Text="26 bit" Value="0" Selected="True" />
                                    </asp:RadioButtonList>
                                </td>
                            </tr>
                        </table>
                    </ContentTemplate>
                </cc1:TabPanel>
                <cc1:TabPanel ID="TabPanelStatusExpiry" runat="server" HeaderText="Status And Expiry">
                    <ContentTemplate>
                        <asp:CheckBox ID="chkActive" runat="server" Text="Active" Checked="true" />
                        <asp:CheckBox ID="chkAutomatch" runat="server" Text="Auto match" />
                        <asp:CheckBox ID="chkPassword" runat="server" Text="Password" />
                        <asp:CheckBox ID="chkFingerPrint" runat="server" Text="Fingerprint" AutoPostBack="true" OnCheckedChanged="chkFingerPrint_CheckedChanged" />
                        <asp:CheckBox ID="chkSmartCard" runat="server" Text="Smart card" />
                        <asp:Panel ID="Panel2" runat="server">
                            <asp:Label ID="lblFPGroup" runat="server" Text="Fingerprint Group" />:
                            <asp:DropDownList ID="ddlFPGroupID" runat="server" />
                        </asp:Panel>
                        <h4><asp:Localize ID="Localize7" runat="server" Text="Expiry Date" /></h4>
                        <asp:RadioButtonList ID="rblExpiryDateStatus" runat="server" AutoPostBack="true"
                            OnSelectedIndexChanged="rblExpiryDateStatus_SelectedIndexChanged" />
                        <asp:Label ID="lblDate" runat="server" Text="Date" />:
                        <asp:TextBox ID="txtDate" runat="server" />
                        <cc1:CalendarExtender ID="CalendarExtenderStartDate" runat="server" TargetControlID="txtDate" Format="yyyy-MM-dd" />
                        <asp:Label ID="Label1" runat="server" Text="Time" />:
                        <asp:DropDownList ID="ddlHour" runat="server" /> : <asp:DropDownList ID="ddlMinute" runat="server" />
                    </ContentTemplate>
                </cc1:TabPanel>
                <cc1:TabPanel ID="TabPanelDepartment" runat="server" HeaderText="Departments">
                    <ContentTemplate>
                        <div id="GridViewDIVDepartment" runat="server">
                            <asp:GridView ID="gvDepartment" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceDepartment" CssClass="gridView"
                                OnRowCreated="gvDepartment_RowCreated" OnRowDataBound="gvDepartment_RowDataBound">
                                <HeaderStyle CssClass="gridHeader" />
                                <Columns>
                                    <asp:TemplateField>
                                        <ItemTemplate><asp:CheckBox ID="chkDepartmentCheck" runat="server" /></ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:TemplateField HeaderText="ID">
                                        <ItemTemplate><asp:Label ID="lblDepartmentID" runat="server" Text='<%# Eval("DepartmentID") %>' /></ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:BoundField DataField="DepartmentName" HeaderText="Department" />
                                    <asp:BoundField DataField="DepartmentDesc" HeaderText="Description" />
                                </Columns>
                            </asp:GridView>
                        </div>
                        <asp:ObjectDataSource ID="objDataSourceDepartment" runat="server" TypeName="ObraTra.BelsaNixAccessManager.DepartmentClass"
                            SelectMethod="GetAllDepartment" OnSelecting="objDataSourceDepartment_Selecting" OnSelected="objDataSourceDepartment_Selected">
                            <SelectParameters>
                                <asp:Parameter Name="pSortExpression" Type="String" DefaultValue="DepartmentName" />
                                <asp:Parameter Name="pSortDirection" Type="String" DefaultValue="asc" />
                                <asp:Parameter Name="pError" />
                            </SelectParameters>
                        </asp:ObjectDataSource>
                    </ContentTemplate>
                </cc1:TabPanel>
                <cc1:TabPanel ID="TabPanelGroup" runat="server" HeaderText="Groups">
                    <ContentTemplate>
                        <div id="GridViewDIVGroup" runat="server">
                            <asp:GridView ID="gvGroups" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceGroup" CssClass="gridView"
                                OnRowCreated="gvGroups_RowCreated">
                                <HeaderStyle CssClass="gridHeader" />
                                <Columns>
                                    <asp:TemplateField>
                                        <ItemTemplate><asp:CheckBox ID="chkGroupCheck" runat="server" /></ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:TemplateField HeaderText="ID">
                                        <ItemTemplate><asp:Label ID="lblGroupID" runat="server" Text='<%# Eval("GroupID") %>' /></ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:TemplateField HeaderText="Department ID">
                                        <ItemTemplate><%# CheckNullObject(Eval("DepartmentMap"), "DepartmentID") %></ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:BoundField DataField="GroupName" HeaderText="Group" />
                                    <asp:TemplateField HeaderText="Department">
                                        <ItemTemplate><%# CheckNullObject(Eval("DepartmentMap"), "DepartmentName") %></ItemTemplate>
                                    </asp:TemplateField>
                                </Columns>
                            </asp:GridView>
                        </div>
                        <asp:ObjectDataSource ID="objDataSourceGroup" runat="server" TypeName="ObraTra.BelsaNixAccessManager.GroupClass"
                            SelectMethod="GetAllGroups" OnSelecting="objDataSourceGroup_Selecting" OnSelected="objDataSourceGroup_Selected">
                            <SelectParameters>
                                <asp:Parameter Name="pSortExpression" Type="String" DefaultValue="GroupName" />
                                <asp:Parameter Name="pSortDirection" Type="String" DefaultValue="asc" />
                                <asp:Parameter Name="pError" />
                            </SelectParameters>
                        </asp:ObjectDataSource>
                    </ContentTemplate>
                </cc1:TabPanel>
            </cc1:TabContainer>
        </ContentTemplate>
    </cc1:TabPanel>
</cc1:TabContainer>
<asp:UpdatePanel ID="UpdatePanel1" runat="server">
    <ContentTemplate>
        <h3><asp:Localize ID="Localize8" runat="server" Text="Import Log" /></h3>
        <asp:TextBox ID="tbImportLog" runat="server" TextMode="MultiLine" ReadOnly="true" Rows="8" Width="100%" Visible="false" />
    </ContentTemplate>
</asp:UpdatePanel>
<asp:Panel ID="Panel1" runat="server">
    <asp:CheckBox ID="chkOverwriteExisting" runat="server" Text="Overwrite existing users" />
    <asp:Button ID="btnImport" runat="server" Text="Import" CausesValidation="false" OnClick="btnImport_Click" />
</asp:Panel>
<asp:Button ID="btnShowPassword" runat="server" Style="display: none" CausesValidation="false" />
<cc1:ModalPopupExtender ID="mdlPasswordPopup" runat="server" TargetControlID="btnShowPassword" PopupControlID="pnlPasswordPopup"
    BackgroundCssClass="modalBackground" />
<asp:Panel ID="pnlPasswordPopup" runat="server" CssClass="modalPopup">
    <h3><asp:Label ID="Label3" runat="server" Text="Confirm Password" /></h3>
    <asp:Label ID="lblInfo" runat="server" CssClass="failureNotification" /><br />
    <asp:Label ID="Label4" runat="server" Text="Password" />:
    <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
    <asp:Button ID="btnOKPassword" runat="server" Text="OK" CausesValidation="false" OnClick="btnOKPassword_Click" />
    <asp:Button ID="btnCancelPassword" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancelPassword_Click" />
</asp:Panel>
</asp:Content>
