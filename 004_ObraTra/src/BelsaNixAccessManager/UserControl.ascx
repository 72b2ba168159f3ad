<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="UserControl.ascx.cs" Inherits="ObraTra.BelsaNixAccessManager.UserControl" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<%@ Register Src="~/Controls/TimePickerControl.ascx" TagName="TimePickerControl" TagPrefix="uc" %>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<cc1:TabContainer ID="tbContainerUserInfo" runat="server" ActiveTabIndex="0">
    <cc1:TabPanel ID="tbPanel1" runat="server" HeaderText="User">
        <ContentTemplate>
            <table>
                <tr>
                    <td><asp:Label ID="lblUserID" runat="server" Text="User ID" />:<asp:Label ID="lbluID" runat="server" Text="-1" Style="display: none" /></td>
                    <td>
                        <asp:TextBox ID="txtUserID" runat="server" MaxLength="15" />
                        <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtUserID" WatermarkText="User ID" />
                        <asp:RequiredFieldValidator ID="UserIDRequired" runat="server" ControlToValidate="txtUserID" ValidationGroup="user"
                            Display="Dynamic" Text="*" ErrorMessage="User ID is required." CssClass="failureNotification" />
                        <asp:RegularExpressionValidator ID="UserIDValidator" runat="server" ControlToValidate="txtUserID" ValidationGroup="user"
                            ValidationExpression="[0-9A-Ca-c]{3,15}" Display="Dynamic" Text="3 to 15 characters: 0-9 and A-C only"
                            CssClass="failureNotification" />
                    </td>
                    <td><asp:Label ID="lblFirstName" runat="server" Text="First Name" />:</td>
                    <td>
                        <asp:TextBox ID="txtFirstName" runat="server" MaxLength="19" />
                        <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender3" runat="server" TargetControlID="txtFirstName" WatermarkText="First name" />
                    </td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblAdminLevel" runat="server" Text="Admin Level" />:</td>
                    <td>
                        <asp:DropDownList ID="ddlAdminLevel" runat="server" />
                        <asp:RequiredFieldValidator ID="AdminLevelRequired" runat="server" ControlToValidate="ddlAdminLevel" ValidationGroup="user"
                            Display="Dynamic" Text="*" ErrorMessage="Admin level is required." CssClass="failureNotification" />
                    </td>
                    <td><asp:Label ID="lblPassword" runat="server" Text="Password" />:</td>
                    <td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" MaxLength="9" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblOtherName" runat="server" Text="Other Name" />:</td>
                    <td>
                        <asp:TextBox ID="txtOtherName" runat="server" MaxLength="19" />
                        <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender4" runat="server" TargetControlID="txtOtherName" WatermarkText="Other name" />
                    </td>
                    <td><asp:Label ID="Label1" runat="server" Text="Fingerprint Security" />:</td>
                    <td>
                        <asp:DropDownList ID="ddlSecurityLevel" runat="server" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlSecurityLevel" ValidationGroup="user"
                            Display="Dynamic" Text="*" ErrorMessage="Fingerprint security level is required." CssClass="failureNotification" />
                    </td>
                </tr>
                <tr>
                    <td><asp:Label ID="Label2" runat="server" Text="Smart Card No." />:</td>
                    <td><asp:TextBox ID="txtSmartCardSN" runat="server" /></td>
                    <td><asp:Label ID="lblLastName" runat="server" Text="Last Name" />:</td>
                    <td>
                        <asp:TextBox ID="txtLastName" runat="server" MaxLength="19" />
                        <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender2" runat="server" TargetControlID="txtLastName" WatermarkText="Last name" />
                    </td>
                </tr>
                <tr>
                    <td><asp:Label ID="Label4" runat="server" Text="Fingerprint Type" />:</td>
                    <td colspan="3">
                        <asp:RadioButton ID="optFLI" runat="server" GroupName="FPType" Text="FLI" Enabled="false" />
                        <asp:RadioButton ID="optFAM" runat="server" GroupName="FPType" Text="FAM" Enabled="false" />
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
                <cc1:CalendarExtender ID="CalendarExtenderStartDate" runat="server" TargetControlID="txtDate" Format="yyyy-MM-dd" />
                <asp:Label ID="Label3" runat="server" Text="Time" />:
                <asp:DropDownList ID="ddlHour" runat="server" /> : <asp:DropDownList ID="ddlMinute" runat="server" />
            </fieldset>
        </ContentTemplate>
    </cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Departments &amp; Groups">
        <ContentTemplate>
            <h4><asp:Localize ID="Localize5" runat="server" Text="Departments" /></h4>
            <div id="GridViewDIVDepartment" runat="server">
                <asp:GridView ID="gvDepartment" runat="server" AutoGenerateColumns="False"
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
            <h4><asp:Localize ID="Localize6" runat="server" Text="Groups" /></h4>
            <div id="GridViewDIVGroup" runat="server">
                <asp:GridView ID="gvGroups" runat="server" AutoGenerateColumns="False"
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
        </ContentTemplate>
    </cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="Photo &amp; Profile">
        <ContentTemplate>
            <asp:Localize ID="Localize8" runat="server" Text="Choose a .jpg, .gif or .bmp file, then preview it." />
            <br />
            <asp:Button ID="btnPreviewImage" runat="server" Text="Preview" CausesValidation="false" OnClick="btnPreviewImage_Click" />
            <br />
            <asp:Image ID="ImagePreview" runat="server" Width="120px" />
            <br />
            <asp:FileUpload ID="ImageUpload" runat="server" />
            <asp:Label ID="ImageLabel" runat="server" />
            <asp:Button ID="btnRemove" runat="server" Text="Remove" CausesValidation="false" OnClick="btnRemove_Click" />
            <h4><asp:Localize ID="Localize11" runat="server" Text="Employee Profile" /></h4>
            <table>
                <tr><td><asp:Label ID="lblEmployeeID" runat="server" Text="Employee No." />:</td><td><asp:TextBox ID="txtEmployeeID" runat="server" /></td><td><asp:Label ID="lblEmpContact1" runat="server" Text="Contact 1" />:</td><td><asp:TextBox ID="txtEmpContact1" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblEmpAddress1" runat="server" Text="Address 1" />:</td><td><asp:TextBox ID="txtEmpAddress1" runat="server" /></td><td><asp:Label ID="lblEmpVisaNo" runat="server" Text="Visa No." />:</td><td><asp:TextBox ID="txtEmpVisaNo" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblEmpDOB" runat="server" Text="Date of Birth" />:</td><td><asp:TextBox ID="txtEmpDOB" runat="server" /><cc1:CalendarExtender ID="CalendarExtenderEmpDOB" runat="server" TargetControlID="txtEmpDOB" Format="MM/dd/yyyy" /></td><td><asp:Label ID="lblEmpContact2" runat="server" Text="Contact 2" />:</td><td><asp:TextBox ID="txtEmpContact2" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblEmpAddress2" runat="server" Text="Address 2" />:</td><td><asp:TextBox ID="txtEmpAddress2" runat="server" /></td><td><asp:Label ID="lblEmpVisaExpiry" runat="server" Text="Visa Expiry" />:</td><td><asp:TextBox ID="txtEmpVisaExpiry" runat="server" /><cc1:CalendarExtender ID="CalendarExtenderEmpVisaExpiry" runat="server" TargetControlID="txtEmpVisaExpiry" Format="MM/dd/yyyy" /></td></tr>
                <tr><td><asp:Label ID="lblEmpEmail" runat="server" Text="E-mail" />:</td><td><asp:TextBox ID="txtEmpEmail" runat="server" /></td><td><asp:Label ID="lblEmpCountry" runat="server" Text="Country" />:</td><td><asp:TextBox ID="txtEmpCountry" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblEmpPostCode" runat="server" Text="Post Code" />:</td><td><asp:TextBox ID="txtEmpPostCode" runat="server" /></td><td><asp:Label ID="lblEmpCity" runat="server" Text="City" />:</td><td><asp:TextBox ID="txtEmpCity" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblEmpRemarks" runat="server" Text="Remarks" />:</td><td><asp:TextBox ID="txtEmpRemarks" runat="server" /></td></tr>
            </table>
        </ContentTemplate>
    </cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Anti-Passback">
        <ContentTemplate>
            <h4><asp:Localize ID="locAPBStatus" runat="server" Text="Anti-Passback Status" /></h4>
            <asp:Label ID="lblApbRemark" runat="server" Text="Remark" />: <asp:TextBox ID="txtApbRemark" runat="server" />
            <asp:Label ID="lblInOutStatus" runat="server" Text="In/Out Status" />: <asp:DropDownList ID="ddlInOutStatus" runat="server" />
            <h4><asp:Localize ID="Localize1" runat="server" Text="Anti-Passback Group" /></h4>
            <asp:Label ID="lblAPBGroup" runat="server" Text="Group" />: <asp:DropDownList ID="ddlAPBgroup" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlAPBgroup_SelectedIndexChanged" />
            <asp:Panel ID="pnlAPB" runat="server">
                <asp:Label ID="lblAPBSetting" runat="server" Text="Setting" />: <asp:DropDownList ID="ddlAPB" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlAPB_SelectedIndexChanged" />
                <asp:Panel ID="pnlAuto" runat="server">
                    <asp:CheckBox ID="chkAutoResetEnable" runat="server" Text="Reset automatically at" />
                    <uc:TimePickerControl ID="ucResetTime" runat="server" />
                </asp:Panel>
                <asp:Panel ID="pnlAPBLunch" runat="server">
                    <asp:Label ID="lblLunchOUT" runat="server" Text="Lunch out" />: <uc:TimePickerControl ID="ucTimeOut" runat="server" />
                    <asp:Label ID="lblLunchIN" runat="server" Text="Lunch in" />: <uc:TimePickerControl ID="ucTimeIn" runat="server" />
                </asp:Panel>
            </asp:Panel>
        </ContentTemplate>
    </cc1:TabPanel>
</cc1:TabContainer>
<asp:Panel ID="Panel1" runat="server">
    <asp:Button ID="btnNewUser" runat="server" Text="New User" CausesValidation="false" OnClick="btnNewUser_Click" />
    <asp:Button ID="btnUpdateUser" runat="server" Text="Save" ValidationGroup="user" OnClick="btnUpdate_Click" />
</asp:Panel>
