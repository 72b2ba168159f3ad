<%@ Page Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true" CodeBehind="frmEditUser.aspx.cs"
    Inherits="ObraTra.BelsaNixAccessManager.frmEditUser" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<asp:Localize ID="Localize1" runat="server" Text="View and edit users" Visible="false" />
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<h2><asp:Localize ID="Localize2" runat="server" Text="View/Edit Users" /></h2>
<asp:Label ID="Label7" runat="server" Text="Users:" /> <asp:Label ID="lblUsrCount" runat="server" />
<fieldset>
    <legend><asp:Localize ID="Localize3" runat="server" Text="Search" /></legend>
    <asp:Label ID="lblLastName" runat="server" Text="Last Name" />:
    <asp:TextBox ID="txtLastName" runat="server" />
    <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtLastName" />
    <asp:Label ID="lblFirstName" runat="server" Text="First Name" />:
    <asp:TextBox ID="txtFirstName" runat="server" />
    <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender2" runat="server" TargetControlID="txtFirstName" />
    <asp:Label ID="lblUserID" runat="server" Text="User ID" />:
    <asp:TextBox ID="txtUserID" runat="server" />
    <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender3" runat="server" TargetControlID="txtUserID" />
    <br />
    <asp:Label ID="lblDepartment" runat="server" Text="Department" />: <asp:DropDownList ID="ddlDepartment" runat="server" />
    <asp:Label ID="lblGroup" runat="server" Text="Group" />: <asp:DropDownList ID="ddlGroup" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="Search" CausesValidation="false" OnClick="btnSearch_Click" />
</fieldset>
<asp:GridView ID="gvUser" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceUser" DataKeyNames="UserID,ID"
    CssClass="gridView" AllowPaging="True" PageSize="20" AllowSorting="True" OnSorting="gvUser_Sorting"
    OnRowCreated="gvUser_RowCreated" OnRowDataBound="gvUser_RowDataBound" OnSelectedIndexChanged="gvUser_SelectedIndexChanged"
    OnRowDeleting="gvUser_RowDeleting">
    <PagerStyle CssClass="gridPager" />
    <HeaderStyle CssClass="gridHeader" />
    <AlternatingRowStyle CssClass="gridAlterRow" />
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chkGridview" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="ID">
            <ItemTemplate><asp:Label ID="lblUserID" runat="server" Text='<%# Eval("UserID") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="User ID" SortExpression="UserID">
            <ItemTemplate><asp:LinkButton ID="lbtnSelect" runat="server" CommandName="Select" CausesValidation="false" Text='<%# Eval("UserID") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="LastName" HeaderText="Last Name" SortExpression="LastName" />
        <asp:BoundField DataField="FirstName" HeaderText="First Name" SortExpression="FirstName" />
        <asp:BoundField DataField="OtherName" HeaderText="Other Name" SortExpression="OtherName" />
        <asp:BoundField DataField="AdminLevel" HeaderText="Admin Level" SortExpression="AdminLevel" />
        <asp:CheckBoxField DataField="Active" HeaderText="Active" SortExpression="Active" />
        <asp:TemplateField>
            <ItemTemplate><asp:LinkButton ID="lbtnDelete" runat="server" CommandName="Delete" CausesValidation="false" Text="Delete"
                OnClientClick="return confirm('Localize(msg)');" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:Panel ID="Panel1" runat="server">
    <asp:Button ID="btnRemove" runat="server" Text="Remove Selected Users" CausesValidation="false" OnClick="btnRemove_Click"
        OnClientClick="return confirm('Localize(msg)');" />
</asp:Panel>
<asp:ObjectDataSource ID="objDataSourceUser" runat="server" TypeName="ObraTra.BelsaNixAccessManager.UserClass"
    SelectMethod="GetAllUser" DeleteMethod="DeleteUserByUserID" OnSelecting="objDataSourceUser_Selecting" OnSelected="objDataSourceUser_Selected"
    OnDeleting="objDataSourceUser_Deleting" OnDeleted="objDataSourceUser_Deleted">
    <SelectParameters>
        <asp:Parameter Name="pSortExpression" Type="String" />
        <asp:Parameter Name="pSortDirection" Type="String" />
        <asp:Parameter Name="pLastName" Type="String" />
        <asp:Parameter Name="pFirstName" Type="String" />
        <asp:Parameter Name="pUserID" Type="String" />
        <asp:Parameter Name="pDepartmentID" />
        <asp:Parameter Name="pGroupID" />
        <asp:Parameter Name="pError" Type="Object" />
    </SelectParameters>
    <DeleteParameters>
        <asp:Parameter Name="pUserID" Type="String" />
        <asp:Parameter Name="pError" Type="Object" />
    </DeleteParameters>
</asp:ObjectDataSource>
<asp:Button ID="btnShowPopup" runat="server" Style="display: none" CausesValidation="false" />
<cc1:ModalPopupExtender ID="mdlPopup" runat="server" TargetControlID="btnShowPopup" PopupControlID="pnlPopup" BackgroundCssClass="modalBackground" />
<asp:Panel ID="pnlPopup" runat="server" CssClass="modalPopup">
    <h3><asp:Label ID="Label1" runat="server" Text="Edit User" /></h3>
    <uc:MessageController ID="PopupMessageController" runat="server" Visible="false" />
    <cc1:TabContainer ID="tbContainerUserInfo" runat="server" ActiveTabIndex="0">
        <cc1:TabPanel ID="tbPanel1" runat="server" HeaderText="User">
            <ContentTemplate>
                <table>
                    <tr>
                        <td><asp:Label ID="Label2" runat="server" Text="User ID" />:</td>
                        <td>
                            <asp:TextBox ID="txtPopupUserID" runat="server" />
                            <asp:RequiredFieldValidator ID="UserIDRequired" runat="server" ControlToValidate="txtPopupUserID" ValidationGroup="popup"
                                Display="Dynamic" Text="*" ErrorMessage="User ID is required." CssClass="failureNotification" />
                        </td>
                        <td><asp:Label ID="Label4" runat="server" Text="First Name" />:</td>
                        <td><asp:TextBox ID="txtPopupFirstName" runat="server" MaxLength="19" /></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblAdminLevel" runat="server" Text="Admin Level" />:</td>
                        <td>
                            <asp:DropDownList ID="ddlPopUpAdminLevel" runat="server" />
                            <asp:RequiredFieldValidator ID="AdminLevelRequired" runat="server" ControlToValidate="ddlPopUpAdminLevel" ValidationGroup="popup"
                                Display="Dynamic" Text="*" ErrorMessage="Admin level is required." CssClass="failureNotification" />
                        </td>
                        <td><asp:Label ID="lblPassword" runat="server" Text="Password" />:</td>
                        <td><asp:TextBox ID="txtPopupPassword" runat="server" TextMode="Password" MaxLength="9" /></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblOtherName" runat="server" Text="Other Name" />:</td>
                        <td><asp:TextBox ID="txtPopupOtherName" runat="server" MaxLength="19" /></td>
                        <td><asp:Label ID="Label5" runat="server" Text="Fingerprint Security" />:</td>
                        <td>
                            <asp:DropDownList ID="ddlPopupSecurityLevel" runat="server" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlPopupSecurityLevel" ValidationGroup="popup"
                                Display="Dynamic" Text="*" ErrorMessage="Fingerprint security level is required." CssClass="failureNotification" />
                        </td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="Label6" runat="server" Text="Smart Card No." />:</td>
                        <td><asp:TextBox ID="txtPopupSmartCard" runat="server" /></td>
                        <td><asp:Label ID="Label3" runat="server" Text="Last Name" />:</td>
                        <td><asp:TextBox ID="txtPopupLastName" runat="server" MaxLength="19" /></td>
                    </tr>
                </table>
                <fieldset>
                    <legend><asp:Localize ID="Localize4" runat="server" Text="Options" /></legend>
                    <asp:CheckBox ID="chkPopupActive" runat="server" Text="Active" />
                    <asp:CheckBox ID="chkPopupAutomatch" runat="server" Text="Auto match" Enabled="false" />
                    <asp:CheckBox ID="chkPopupPassword" runat="server" Text="Use password" />
                    <asp:CheckBox ID="chkPopupFingerPrint" runat="server" Text="Use fingerprint" Enabled="false" />
                    <asp:CheckBox ID="chkPopupSmartCard" runat="server" Text="Use smart card" />
                    <asp:Label ID="lblFPGroup" runat="server" Text="Fingerprint group" />: <asp:DropDownList ID="ddlPopupFPGroup" runat="server" Enabled="false" />
                </fieldset>
                <fieldset>
                    <legend><asp:Localize ID="Localize7" runat="server" Text="Messages" /></legend>
                    <asp:Label ID="lblEmail" runat="server" Text="E-mail" />: <asp:TextBox ID="txtPopupEmail" runat="server" />
                    <asp:Label ID="lblHP" runat="server" Text="Mobile" />: <asp:TextBox ID="txtPopupHp" runat="server" />
                    <br />
                    <asp:CheckBox ID="chkPopupLCD" runat="server" Text="Show on LCD" />
                    <asp:CheckBox ID="chkPopupSMS" runat="server" Text="Send SMS" />
                    <asp:CheckBox ID="chkPopupEmail" runat="server" Text="Send e-mail" />
                    <br />
                    <asp:Label ID="lblPopupmessage" runat="server" Text="Message" />: <asp:TextBox ID="txtPopupmessage" runat="server" MaxLength="50" />
                </fieldset>
                <fieldset>
                    <legend><asp:Localize ID="Localize5" runat="server" Text="Expiry Date" /></legend>
                    <asp:RadioButtonList ID="rblPopupExpiryDateStatus" runat="server" RepeatDirection="Horizontal" AutoPostBack="true"
                        OnSelectedIndexChanged="rblPopupExpiryDateStatus_SelectedIndexChanged">
                        <asp:ListItem Value="1" Text="Yes" />
                        <asp:ListItem Value="0" Text="No" />
                    </asp:RadioButtonList>
                    <asp:Label ID="lblStartDate" runat="server" Text="Date" />:
                    <asp:TextBox ID="txtPopupDate" runat="server" OnTextChanged="txtPopupDate_TextChanged" />
                    <cc1:CalendarExtender ID="CalendarExtenderStartDate" runat="server" TargetControlID="txtPopupDate" />
                    <asp:Label ID="lblExpiryTime" runat="server" Text="Time" />:
                    <asp:DropDownList ID="ddlPopupHour" runat="server" /> : <asp:DropDownList ID="ddlPopupMinute" runat="server" />
                </fieldset>
            </ContentTemplate>
        </cc1:TabPanel>
        <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Departments">
            <ContentTemplate>
                <div id="GridViewDIVDepartment" runat="server">
                    <asp:GridView ID="gvDepartment" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceDepartment"
                        CssClass="gridView" OnRowCreated="gvDepartment_RowCreated">
                        <HeaderStyle CssClass="gridHeader" />
                        <Columns>
                            <asp:TemplateField>
                                <ItemTemplate><asp:CheckBox ID="chkDepartmentCheck" runat="server" /></ItemTemplate>
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="ID">
                                <ItemTemplate><asp:Label ID="lblDepartmentID" runat="server" Text='<%# Eval("DepartmentID") %>' /></ItemTemplate>
                            </asp:TemplateField>
                            <asp:BoundField DataField="DepartmentName" HeaderText="Department" />
                        </Columns>
                    </asp:GridView>
                </div>
                <asp:ObjectDataSource ID="objDataSourceDepartment" runat="server" TypeName="ObraTra.BelsaNixAccessManager.DepartmentClass"
                    SelectMethod="GetAllDepartment" OnSelecting="objDataSourceDepartment_Selecting" OnSelected="objDataSourceDepartment_Selected" />
            </ContentTemplate>
        </cc1:TabPanel>
        <cc1:TabPanel ID="TabPanel4" runat="server" HeaderText="Groups">
            <ContentTemplate>
                <div id="GridViewDIVGroup" runat="server">
                    <asp:GridView ID="gvGroups" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceGroup"
                        CssClass="gridView" OnRowCreated="gvGroups_RowCreated">
                        <HeaderStyle CssClass="gridHeader" />
                        <Columns>
                            <asp:TemplateField>
                                <ItemTemplate><asp:CheckBox ID="chkGroupCheck" runat="server" /></ItemTemplate>
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="ID">
                                <ItemTemplate><asp:Label ID="lblGroupID" runat="server" Text='<%# Eval("GroupID") %>' /></ItemTemplate>
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="Department ID">
                                <ItemTemplate><%# Eval("DepartmentMap.DepartmentID") %></ItemTemplate>
                            </asp:TemplateField>
                            <asp:BoundField DataField="GroupName" HeaderText="Group" />
                            <asp:TemplateField HeaderText="Department">
                                <ItemTemplate><%# Eval("DepartmentMap.DepartmentName") %></ItemTemplate>
                            </asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </div>
                <asp:ObjectDataSource ID="objDataSourceGroup" runat="server" TypeName="ObraTra.BelsaNixAccessManager.GroupClass"
                    SelectMethod="GetAllGroups" OnSelecting="objDataSourceGroup_Selecting" OnSelected="objDataSourceGroup_Selected" />
            </ContentTemplate>
        </cc1:TabPanel>
        <cc1:TabPanel ID="TabPanel5" runat="server" HeaderText="Photo">
            <ContentTemplate>
                <asp:Localize ID="Localize6" runat="server" Text="Choose a .jpg, .gif or .bmp file, then preview it." />
                <br />
                <asp:Button ID="btnPreviewImage_edit" runat="server" Text="Preview" CausesValidation="false" OnClick="btnPreviewImage_edit_Click" />
                <br />
                <asp:Image ID="ImagePreview_edit" runat="server" Width="120px" />
                <br />
                <asp:FileUpload ID="ImageUpload_edit" runat="server" />
                <asp:Label ID="ImageLabel_edit" runat="server" />
                <asp:Button ID="btnRemove_edit" runat="server" Text="Remove" CausesValidation="false" OnClick="btnRemove_edit_Click" />
            </ContentTemplate>
        </cc1:TabPanel>
    </cc1:TabContainer>
    <asp:Button ID="btnConfirm" runat="server" Text="Save" ValidationGroup="popup" OnClick="btnConfirm_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
</asp:Panel>
</asp:Content>
