<%@ Page Title="Shift Rate Setup" Language="C#" MasterPageFile="~/BelsaNixReport/Site-Report.Master" AutoEventWireup="true"
    CodeBehind="frmShiftRate.aspx.cs" Inherits="ObraTra.DorleVan.frmShiftRate" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2>Shift Rate Setup</h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<p>
    <asp:Label ID="lblShiftID" runat="server" Text="Shift" AssociatedControlID="ddlShiftID" />:
    <asp:DropDownList ID="ddlShiftID" runat="server" AutoPostBack="true" OnDataBound="ddlShiftID_DataBound"
        OnSelectedIndexChanged="ddlShiftID_SelectedIndexChanged" />
    <asp:RequiredFieldValidator ID="ShiftIDRequiredForBasicRate" runat="server" ControlToValidate="ddlShiftID" ValidationGroup="BasicRate"
        ErrorMessage="Shift is required." Text="*" CssClass="failureNotification" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="ddlShiftID" ValidationGroup="OvertimeRate"
        ErrorMessage="Shift is required." Text="*" CssClass="failureNotification" />
</p>
<cc1:TabContainer ID="tbContainerShiftRate" runat="server">
    <cc1:TabPanel ID="tbPanel1" runat="server" HeaderText="Basic Rate">
        <ContentTemplate>
            <table>
                <tr>
                    <td><asp:Label ID="lblBasicRateType" runat="server" Text="Rate Type" AssociatedControlID="ddlBasicRateType" />:</td>
                    <td>
                        <asp:DropDownList ID="ddlBasicRateType" runat="server" AutoPostBack="true" OnDataBound="ddlBasicRateType_DataBound"
                            OnSelectedIndexChanged="ddlBasicRateType_SelectedIndexChanged" />
                        <asp:RequiredFieldValidator ID="BasicRateTypeRequired" runat="server" ControlToValidate="ddlBasicRateType" ValidationGroup="BasicRate"
                            ErrorMessage="Rate type is required." Text="*" CssClass="failureNotification" />
                    </td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblBasicRateValue" runat="server" Text="Rate" AssociatedControlID="txtBasicRate" />:</td>
                    <td>
                        <asp:TextBox ID="txtBasicRate" runat="server" />
                        <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender3" runat="server" TargetControlID="txtBasicRate" WatermarkText="Rate" />
                        <asp:RequiredFieldValidator ID="BasicRateValueRequired" runat="server" ControlToValidate="txtBasicRate" ValidationGroup="BasicRate"
                            ErrorMessage="Rate is required." Text="*" CssClass="failureNotification" />
                        <asp:RegularExpressionValidator ID="BasicRateValueValidator" runat="server" ControlToValidate="txtBasicRate" ValidationGroup="BasicRate"
                            ValidationExpression="\d+(\.\d+)?" ErrorMessage="Rate must be a number." Text="*" CssClass="failureNotification" />
                    </td>
                </tr>
                <tr>
                    <td>Days:</td>
                    <td>
                        <asp:CheckBox ID="chkDaySun" runat="server" /><asp:Label ID="lblDaysSun" runat="server" Text="Sun" AssociatedControlID="chkDaySun" />
                        <asp:CheckBox ID="chkDayMon" runat="server" /><asp:Label ID="lblDayMon" runat="server" Text="Mon" AssociatedControlID="chkDayMon" />
                        <asp:CheckBox ID="chkDayTue" runat="server" /><asp:Label ID="lblDayTue" runat="server" Text="Tue" AssociatedControlID="chkDayTue" />
                        <asp:CheckBox ID="chkDayWed" runat="server" /><asp:Label ID="lblDayWed" runat="server" Text="Wed" AssociatedControlID="chkDayWed" />
                        <asp:CheckBox ID="chkDayThu" runat="server" /><asp:Label ID="lblDayThu" runat="server" Text="Thu" AssociatedControlID="chkDayThu" />
                        <asp:CheckBox ID="chkDayFri" runat="server" /><asp:Label ID="lblDayFri" runat="server" Text="Fri" AssociatedControlID="chkDayFri" />
                        <asp:CheckBox ID="chkDaySat" runat="server" /><asp:Label ID="lblDaySat" runat="server" Text="Sat" AssociatedControlID="chkDaySat" />
                        <asp:CheckBox ID="chkDayHoliday" runat="server" /><asp:Label ID="lblDayHoliday" runat="server" Text="Holiday" AssociatedControlID="chkDayHoliday" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Button ID="btnUpdateBasicRate" runat="server" Text="Update" ValidationGroup="BasicRate" OnClick="btnUpdateBasicRate_Click" /></td>
                </tr>
            </table>
            <%-- Column order is read by the code: 0 selection, 1 hidden rate SID. --%>
            <asp:GridView ID="gvBasicRate" runat="server" AutoGenerateColumns="false" DataSourceID="objDataSourceBasicRate"
                OnRowCreated="gvBasicRate_RowCreated">
                <Columns>
                    <asp:TemplateField>
                        <HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate>
                        <ItemTemplate><asp:CheckBox ID="chkGridview" runat="server" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="SID" HeaderText="SID" />
                    <asp:BoundField DataField="Shift_Name" HeaderText="Shift" />
                    <asp:BoundField DataField="WkDay" HeaderText="Day" />
                    <asp:BoundField DataField="Rate_Type_Nm" HeaderText="Rate Type" />
                    <asp:BoundField DataField="Shift_Rate" HeaderText="Rate" />
                </Columns>
            </asp:GridView>
            <asp:ObjectDataSource ID="objDataSourceBasicRate" runat="server" TypeName="ObraTra.DorleVan.ShiftClass"
                SelectMethod="GetShiftRate" OnSelecting="objDataSourceBasicRate_Selecting" OnSelected="objDataSourceBasicRate_Selected" />
            <asp:Button ID="btnRemoveBasicRate" runat="server" Text="Remove" CausesValidation="false" OnClick="btnRemoveBasicRate_Click" />
        </ContentTemplate>
    </cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Overtime Rate">
        <ContentTemplate>
            <table>
                <tr>
                    <td><asp:Label ID="lblOvertimeRateType" runat="server" Text="Rate Type" AssociatedControlID="ddlOvertimeRateType" />:</td>
                    <td>
                        <asp:DropDownList ID="ddlOvertimeRateType" runat="server" AutoPostBack="true" OnDataBound="ddlOvertimeRateType_DataBound"
                            OnSelectedIndexChanged="ddlOvertimeRateType_SelectedIndexChanged" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlOvertimeRateType" ValidationGroup="OvertimeRate"
                            ErrorMessage="Rate type is required." Text="*" CssClass="failureNotification" />
                    </td>
                </tr>
                <tr>
                    <td><asp:Label ID="Label1" runat="server" Text="Rate" AssociatedControlID="txtOvertimeRate" />:</td>
                    <td>
                        <asp:TextBox ID="txtOvertimeRate" runat="server" />
                        <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="txtOvertimeRate" WatermarkText="Rate" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtOvertimeRate" ValidationGroup="OvertimeRate"
                            ErrorMessage="Rate is required." Text="*" CssClass="failureNotification" />
                        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtOvertimeRate" ValidationGroup="OvertimeRate"
                            ValidationExpression="\d+(\.\d+)?" ErrorMessage="Rate must be a number." Text="*" CssClass="failureNotification" />
                    </td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblHour" runat="server" Text="Hours" AssociatedControlID="txtOvertimeHour" />:</td>
                    <td>
                        <asp:TextBox ID="txtOvertimeHour" runat="server" />
                        <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender2" runat="server" TargetControlID="txtOvertimeHour" WatermarkText="Hours" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtOvertimeHour" ValidationGroup="OvertimeRate"
                            ErrorMessage="Hours are required." Text="*" CssClass="failureNotification" />
                        <asp:RangeValidator ID="RangeValidatorHour" runat="server" ControlToValidate="txtOvertimeHour" ValidationGroup="OvertimeRate"
                            Type="Integer" MinimumValue="1" MaximumValue="24" ErrorMessage="Hours must be a whole number from 1 to 24." Text="*" CssClass="failureNotification" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <%-- The code reads SelectedIndex: 0 early, 1 late. --%>
                        <asp:RadioButtonList ID="rblOvertimeType" runat="server" RepeatDirection="Horizontal">
                            <asp:ListItem Text="Early" Value="0" />
                            <asp:ListItem Text="Late" Value="1" />
                        </asp:RadioButtonList>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Button ID="btnAddOvertimeRate" runat="server" Text="Add" ValidationGroup="OvertimeRate" OnClick="btnAddOvertimeRate_Click" /></td>
                </tr>
            </table>
            <h4>Early Overtime</h4>
            <asp:GridView ID="gvOvertimeEarly" runat="server" AutoGenerateColumns="false" DataSourceID="objDataSourceOvertimeEarly" EmptyDataText="No early overtime rate">
                <Columns>
                    <asp:BoundField DataField="Shift_Name" HeaderText="Shift" />
                    <asp:BoundField DataField="Rate_Type_Nm" HeaderText="Rate Type" />
                    <asp:BoundField DataField="Shift_Rate" HeaderText="Rate" />
                    <asp:BoundField DataField="Duration" HeaderText="Hours" />
                </Columns>
            </asp:GridView>
            <asp:ObjectDataSource ID="objDataSourceOvertimeEarly" runat="server" TypeName="ObraTra.DorleVan.ShiftClass"
                SelectMethod="GetOvertimeShiftRate" OnSelecting="objDataSourceOvertimeEarly_Selecting" OnSelected="objDataSourceOvertimeEarly_Selected" />
            <asp:Button ID="btnRemoveEarlyOvertime" runat="server" Text="Remove Last" CausesValidation="false" OnClick="btnRemoveEarlyOvertime_Click" />
            <h4>Late Overtime</h4>
            <asp:GridView ID="gvOvertimeLate" runat="server" AutoGenerateColumns="false" DataSourceID="objDataSourceOvertimeLate" EmptyDataText="No late overtime rate">
                <Columns>
                    <asp:BoundField DataField="Shift_Name" HeaderText="Shift" />
                    <asp:BoundField DataField="Rate_Type_Nm" HeaderText="Rate Type" />
                    <asp:BoundField DataField="Shift_Rate" HeaderText="Rate" />
                    <asp:BoundField DataField="Duration" HeaderText="Hours" />
                </Columns>
            </asp:GridView>
            <asp:ObjectDataSource ID="objDataSourceOvertimeLate" runat="server" TypeName="ObraTra.DorleVan.ShiftClass"
                SelectMethod="GetOvertimeShiftRate" OnSelecting="objDataSourceOvertimeLate_Selecting" OnSelected="objDataSourceOvertimeLate_Selected" />
            <asp:Button ID="btnRemoveLateOvertime" runat="server" Text="Remove Last" CausesValidation="false" OnClick="btnRemoveLateOvertime_Click" />
        </ContentTemplate>
    </cc1:TabPanel>
</cc1:TabContainer>
</asp:Content>
