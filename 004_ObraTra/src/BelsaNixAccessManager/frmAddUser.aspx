<%@ Page Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true" CodeBehind="frmAddUser.aspx.cs"
    Inherits="ObraTra.BelsaNixAccessManager.frmAddUser" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<asp:Localize ID="Localize1" runat="server" Text="Add a user" Visible="false" />
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<h2><asp:Localize ID="Localize2" runat="server" Text="Add User" /></h2>
<asp:Label ID="Label7" runat="server" Text="Users:" /> <asp:Label ID="lblUsrCount" runat="server" />
<cc1:TabContainer ID="tbContainerUserInfo" runat="server" ActiveTabIndex="0">
    <cc1:TabPanel ID="tbPanel1" runat="server" HeaderText="User">
        <ContentTemplate>
            <table>
                <tr>
                    <td><asp:Label ID="lblUserID" runat="server" Text="User ID" />:</td>
                    <td>
                        <asp:TextBox ID="txtUserID" runat="server" MaxLength="15" ValidationGroup="detail" />
                        <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtUserID" />
                        <asp:RequiredFieldValidator ID="UserIDRequired" runat="server" ControlToValidate="txtUserID" ValidationGroup="detail"
                            Display="Dynamic" Text="*" ErrorMessage="User ID is required." CssClass="failureNotification" />
                        <asp:RegularExpressionValidator ID="UserIDValidator" runat="server" ControlToValidate="txtUserID" ValidationGroup="detail"
                            ValidationExpression="[0-9A-Ca-c]{3,15}" Display="Dynamic" Text="3 to 15 characters: 0-9 and A-C only"
                            CssClass="failureNotification" />
                    </td>
                    <td><asp:Label ID="lblFirstName" runat="server" Text="First Name" />:</td>
                    <td>
                        <asp:TextBox ID="txtFirstName" runat="server" MaxLength="19" />
                        <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender3" runat="server" TargetControlID="txtFirstName" />
                    </td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblAdminLevel" runat="server" Text="Admin Level" />:</td>
                    <td>
                        <asp:DropDownList ID="ddlAdminLevel" runat="server" />
                        <asp:RequiredFieldValidator ID="AdminLevelRequired" runat="server" ControlToValidate="ddlAdminLevel" ValidationGroup="detail"
                            Display="Dynamic" Text="*" ErrorMessage="Admin level is required." CssClass="failureNotification" />
                    </td>
                    <td><asp:Label ID="lblPassword" runat="server" Text="Password" />:</td>
                    <td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" MaxLength="9" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblOtherName" runat="server" Text="Other Name" />:</td>
                    <td>
                        <asp:TextBox ID="txtOtherName" runat="server" MaxLength="19" />
                        <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender4" runat="server" TargetControlID="txtOtherName" />
                    </td>
                    <td><asp:Label ID="Label1" runat="server" Text="Fingerprint Security" />:</td>
                    <td>
                        <asp:DropDownList ID="ddlSecurityLevel" runat="server" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlSecurityLevel" ValidationGroup="detail"
                            Display="Dynamic" Text="*" ErrorMessage="Fingerprint security level is required." CssClass="failureNotification" />
                    </td>
                </tr>
                <tr>
                    <td><asp:Label ID="Label2" runat="server" Text="Smart Card No." />:</td>
                    <td><asp:TextBox ID="txtSmartCardSN" runat="server" /></td>
                    <td><asp:Label ID="lblLastName" runat="server" Text="Last Name" />:</td>
                    <td>
                        <asp:TextBox ID="txtLastName" runat="server" MaxLength="19" />
                        <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender2" runat="server" TargetControlID="txtLastName" />
                    </td>
                </tr>
            </table>
            <fieldset>
                <legend><asp:Localize ID="Localize3" runat="server" Text="Options" /></legend>
                <asp:CheckBox ID="chkActive" runat="server" Text="Active" />
                <asp:CheckBox ID="chkAutomatch" runat="server" Text="Auto match" />
                <asp:CheckBox ID="chkPassword" runat="server" Text="Use password" />
                <asp:CheckBox ID="chkFingerPrint" runat="server" Text="Use fingerprint" AutoPostBack="true" OnCheckedChanged="chkFingerPrint_CheckedChanged" />
                <asp:CheckBox ID="chkSmartCard" runat="server" Text="Use smart card" />
                <asp:Label ID="lblFPGroup" runat="server" Text="Fingerprint group" />: <asp:DropDownList ID="ddlFPGroupID" runat="server" />
            </fieldset>
            <fieldset>
                <legend><asp:Localize ID="Localize10" runat="server" Text="Messages" /></legend>
                <asp:Label ID="lblEmail" runat="server" Text="E-mail" />:
                <asp:TextBox ID="txtEmail" runat="server" />
                <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender6" runat="server" TargetControlID="txtEmail" WatermarkText="name@example.com" />
                <asp:Label ID="lblHP" runat="server" Text="Mobile" />:
                <asp:TextBox ID="txtHp" runat="server" />
                <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender5" runat="server" TargetControlID="txtHp" WatermarkText="digits only" />
                <br />
                <asp:CheckBox ID="chkLCD" runat="server" Text="Show on LCD" />
                <asp:CheckBox ID="chkSMS" runat="server" Text="Send SMS" />
                <asp:CheckBox ID="chkEmail" runat="server" Text="Send e-mail" />
                <br />
                <asp:Label ID="lblmessage" runat="server" Text="Message" />:
                <asp:TextBox ID="txtUserMsg" runat="server" MaxLength="50" />
            </fieldset>
            <fieldset>
                <legend><asp:Localize ID="Localize4" runat="server" Text="Expiry Date" /></legend>
                <asp:RadioButtonList ID="rblExpiryDateStatus" runat="server" RepeatDirection="Horizontal" AutoPostBack="true"
                    OnSelectedIndexChanged="rblExpiryDateStatus_SelectedIndexChanged">
                    <asp:ListItem Value="1" Text="Yes" />
                    <asp:ListItem Value="0" Text="No" />
                </asp:RadioButtonList>
                <asp:Label ID="lblDate" runat="server" Text="Date" />:
                <asp:TextBox ID="txtDate" runat="server" />
                <cc1:CalendarExtender ID="CalendarExtenderStartDate" runat="server" TargetControlID="txtDate" />
                <asp:Label ID="Label3" runat="server" Text="Time" />:
                <asp:DropDownList ID="ddlHour" runat="server" /> : <asp:DropDownList ID="ddlMinute" runat="server" />
            </fieldset>
        </ContentTemplate>
    </cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Departments &amp; Groups">
        <ContentTemplate>
            <h4><asp:Localize ID="Localize5" runat="server" Text="Departments" /></h4>
            <div id="GridViewDIVDepartment" runat="server">
                <asp:GridView ID="gvDepartment" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceDepartment"
                    CssClass="gridView" OnRowCreated="gvDepartment_RowCreated" OnRowDataBound="gvDepartment_RowDataBound">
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
            <h4><asp:Localize ID="Localize6" runat="server" Text="Groups" /></h4>
            <div id="GridViewDIVGroup" runat="server">
                <asp:GridView ID="gvGroups" runat="server" AutoGenerateColumns="False" DataSourceID="objDataSourceGroup"
                    CssClass="gridView" OnRowCreated="gvGroups_RowCreated" OnRowDataBound="gvGroups_RowDataBound">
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
    <cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="Photo">
        <ContentTemplate>
            <h4><asp:Localize ID="Localize7" runat="server" Text="Photo" /></h4>
            <asp:Localize ID="Localize8" runat="server" Text="Choose a .jpg, .gif or .bmp file, then preview it." />
            <br />
            <asp:Button ID="btnPreviewImage" runat="server" Text="Preview" CausesValidation="false" OnClick="btnPreviewImage_Click" />
            <br />
            <asp:Image ID="ImagePreview" runat="server" Width="120px" />
            <br />
            <asp:FileUpload ID="ImageUpload" runat="server" />
            <asp:Label ID="ImageLabel" runat="server" />
            <asp:Button ID="btnRemove" runat="server" Text="Remove" CausesValidation="false" OnClick="btnRemove_Click" />
        </ContentTemplate>
    </cc1:TabPanel>
</cc1:TabContainer>
<asp:Panel ID="Panel1" runat="server">
    <asp:Button ID="btnAccessMgrSetup" runat="server" Text="Add User" ValidationGroup="detail" OnClick="btnAdd_Click" />
</asp:Panel>
</asp:Content>
