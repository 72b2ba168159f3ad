<%@ Page Title="View/Edit Shift Schedule" Language="C#" MasterPageFile="~/BelsaNixReport/Site-Report.Master" AutoEventWireup="true"
    CodeBehind="frmEditShift.aspx.cs" Inherits="ObraTra.DorleVan.frmEditShift" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2>View/Edit Shift Schedule</h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<%-- Column order is read by the code: 0 selection, 1 hidden shift ID; Select opens the edit popup for DataKeys[SelectedIndex]. --%>
<asp:GridView ID="gvShift" runat="server" AutoGenerateColumns="false" DataSourceID="objDataSourceShift" DataKeyNames="Shift_ID"
    OnRowCreated="gvShift_RowCreated" OnSelectedIndexChanged="gvShift_SelectedIndexChanged">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chkGridview" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="Shift_ID" HeaderText="ID" />
        <asp:BoundField DataField="Shift_Name" HeaderText="Shift Name" />
        <asp:BoundField DataField="Shift_Start" HeaderText="Start" DataFormatString="{0:HH:mm}" />
        <asp:BoundField DataField="Shift_End" HeaderText="End" DataFormatString="{0:HH:mm}" />
        <asp:BoundField DataField="Start_Grace" HeaderText="Start Grace" />
        <asp:BoundField DataField="End_Grace" HeaderText="End Grace" />
        <asp:CommandField ShowSelectButton="true" SelectText="Edit" CausesValidation="false" />
    </Columns>
</asp:GridView>
<asp:Button ID="btnRemove" runat="server" Text="Remove" CausesValidation="false" OnClick="btnRemove_Click" />
<asp:ObjectDataSource ID="objDataSourceShift" runat="server" TypeName="ObraTra.DorleVan.ShiftClass"
    SelectMethod="GetAllShifts" OnSelecting="objDataSourceShift_Selecting" OnSelected="objDataSourceShift_Selected" />
<asp:Button ID="btnShowPopup" runat="server" Style="display: none" CausesValidation="false" />
<cc1:ModalPopupExtender ID="mdlPopup" runat="server" TargetControlID="btnShowPopup" PopupControlID="pnlPopup" />
<asp:Panel ID="pnlPopup" runat="server" CssClass="modalPopup">
<asp:Label ID="Label1" runat="server" Text="Edit Shift Schedule" Font-Bold="true" />
<uc:MessageController ID="PopupMessageController" runat="server" Visible="false" />
<table>
    <tr>
        <td><asp:Label ID="lblShiftName" runat="server" Text="Shift Name" AssociatedControlID="txtShiftName" />:</td>
        <td colspan="3">
            <asp:TextBox ID="txtShiftName" runat="server" />
            <asp:RequiredFieldValidator ID="ShiftNameRequired" runat="server" ControlToValidate="txtShiftName" ValidationGroup="EditShift"
                ErrorMessage="Shift name is required." Text="*" CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td>Days:</td>
        <td colspan="3">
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
        <td><asp:Label ID="lblStartTime" runat="server" Text="Start Time" />:</td>
        <td><asp:DropDownList ID="ddlStartTimeHour" runat="server" /> : <asp:DropDownList ID="ddlStartTimeMin" runat="server" /></td>
        <td><asp:Label ID="lblStartGracePeriod" runat="server" Text="Start Grace (min)" AssociatedControlID="txtStartGrace" />:</td>
        <td>
            <asp:TextBox ID="txtStartGrace" runat="server" Columns="3" />
            <cc1:MaskedEditExtender ID="MaskedEditExtender2" runat="server" TargetControlID="txtStartGrace" Mask="99" MaskType="Number" />
            <cc1:MaskedEditValidator ID="MaskedEditValidator8" runat="server" ControlExtender="MaskedEditExtender2" ControlToValidate="txtStartGrace" ValidationGroup="EditShift"
                IsValidEmpty="false" EmptyValueMessage="Start grace must be a number of minutes." InvalidValueMessage="Start grace must be a number of minutes." Text="*" CssClass="failureNotification" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="Label2" runat="server" Text="End Time" />:</td>
        <td><asp:DropDownList ID="ddlEndHour" runat="server" /> : <asp:DropDownList ID="ddlEndMin" runat="server" /></td>
        <td><asp:Label ID="lblEndGracePeriod" runat="server" Text="End Grace (min)" AssociatedControlID="txtEndGrace" />:</td>
        <td>
            <asp:TextBox ID="txtEndGrace" runat="server" Columns="3" />
            <cc1:MaskedEditExtender ID="MaskedEditExtender1" runat="server" TargetControlID="txtEndGrace" Mask="99" MaskType="Number" />
            <cc1:MaskedEditValidator ID="MaskedEditValidator7" runat="server" ControlExtender="MaskedEditExtender1" ControlToValidate="txtEndGrace" ValidationGroup="EditShift"
                IsValidEmpty="false" EmptyValueMessage="End grace must be a number of minutes." InvalidValueMessage="End grace must be a number of minutes." Text="*" CssClass="failureNotification" />
        </td>
    </tr>
</table>
<fieldset>
    <legend><asp:CheckBox ID="chkBreakSchedule" runat="server" Text="Break Schedule" AutoPostBack="true" OnCheckedChanged="chkBreakSchedule_CheckedChanged" /></legend>
    <table>
        <tr>
            <td><asp:Label ID="lblBreakStart" runat="server" Text="Break Start" /></td>
            <td><asp:Label ID="lblBreakEndTime" runat="server" Text="Break End" /></td>
            <td><asp:Label ID="lblBreakLength" runat="server" Text="Break Length (hh:mm)" /></td>
        </tr>
        <tr>
            <td><asp:DropDownList ID="ddlBreakStartHour" runat="server" /> : <asp:DropDownList ID="ddlBreakStartMin" runat="server" /></td>
            <td><asp:DropDownList ID="ddlBreakEndHour" runat="server" /> : <asp:DropDownList ID="ddlBreakEndMin" runat="server" /></td>
            <td>
                <asp:TextBox ID="txtBreakLength" runat="server" Columns="5" />
                <cc1:MaskedEditExtender ID="maskBreakLength" runat="server" TargetControlID="txtBreakLength" Mask="99:99" MaskType="Time" />
                <cc1:MaskedEditValidator ID="MaskedEditValidator6" runat="server" ControlExtender="maskBreakLength" ControlToValidate="txtBreakLength" ValidationGroup="EditShift"
                    IsValidEmpty="false" EmptyValueMessage="Break length must be hh:mm." InvalidValueMessage="Break length must be hh:mm." Text="*" CssClass="failureNotification" />
            </td>
        </tr>
    </table>
</fieldset>
<fieldset>
    <legend>Time Rounding</legend>
    <table>
        <tr>
            <td>Rule 1</td>
            <td><asp:Label ID="lblFrom1" runat="server" Text="From" AssociatedControlID="txtFrom1" />:</td>
            <td>
                <asp:TextBox ID="txtFrom1" runat="server" Columns="5" />
                <cc1:MaskedEditExtender ID="MaskedEditExtender3" runat="server" TargetControlID="txtFrom1" Mask="99:99" MaskType="Time" />
                <cc1:MaskedEditValidator ID="MaskedEditValidator5" runat="server" ControlExtender="MaskedEditExtender3" ControlToValidate="txtFrom1" ValidationGroup="EditShift"
                    IsValidEmpty="false" EmptyValueMessage="Time must be hh:mm." InvalidValueMessage="Time must be hh:mm." Text="*" CssClass="failureNotification" />
            </td>
            <td><asp:Label ID="lblTo1" runat="server" Text="To" AssociatedControlID="txtTo1" />:</td>
            <td>
                <asp:TextBox ID="txtTo1" runat="server" Columns="5" />
                <cc1:MaskedEditExtender ID="MaskedEditExtender4" runat="server" TargetControlID="txtTo1" Mask="99:99" MaskType="Time" />
                <cc1:MaskedEditValidator ID="MaskedEditValidator4" runat="server" ControlExtender="MaskedEditExtender4" ControlToValidate="txtTo1" ValidationGroup="EditShift"
                    IsValidEmpty="false" EmptyValueMessage="Time must be hh:mm." InvalidValueMessage="Time must be hh:mm." Text="*" CssClass="failureNotification" />
            </td>
            <td><asp:Label ID="lblAmount1" runat="server" Text="Amount (min)" AssociatedControlID="ddlAmount1" />:</td>
            <td><asp:DropDownList ID="ddlAmount1" runat="server" /></td>
            <td><asp:Label ID="lblBreak1" runat="server" Text="Mid Point (min)" AssociatedControlID="txtBreak1" />:</td>
            <td>
                <asp:TextBox ID="txtBreak1" runat="server" Columns="3" />
                <cc1:MaskedEditExtender ID="MaskedEditExtender5" runat="server" TargetControlID="txtBreak1" Mask="99" MaskType="None" />
                <cc1:MaskedEditValidator ID="MaskedEditValidator2" runat="server" ControlExtender="MaskedEditExtender5" ControlToValidate="txtBreak1" ValidationGroup="EditShift"
                    IsValidEmpty="true" EmptyValueMessage="Mid point must be a number of minutes." InvalidValueMessage="Mid point must be a number of minutes." Text="*" CssClass="failureNotification" />
            </td>
            <td>
                <%-- Value -1 disables the rule; the others are stored as its Round_Type. --%>
                <asp:RadioButtonList ID="rblTimeRoundType1" runat="server" RepeatDirection="Horizontal">
                    <asp:ListItem Text="Round Up" Value="1" />
                    <asp:ListItem Text="Round Down" Value="2" />
                    <asp:ListItem Text="Round to Mid Point" Value="3" />
                    <asp:ListItem Text="Disabled" Value="-1" Selected="True" />
                </asp:RadioButtonList>
            </td>
        </tr>
        <tr>
            <td>Rule 2</td>
            <td><asp:Label ID="lblFrom2" runat="server" Text="From" AssociatedControlID="txtFrom2" />:</td>
            <td>
                <asp:TextBox ID="txtFrom2" runat="server" Columns="5" />
                <cc1:MaskedEditExtender ID="MaskedEditExtender6" runat="server" TargetControlID="txtFrom2" Mask="99:99" MaskType="Time" />
                <cc1:MaskedEditValidator ID="MaskedEditValidator3" runat="server" ControlExtender="MaskedEditExtender6" ControlToValidate="txtFrom2" ValidationGroup="EditShift"
                    IsValidEmpty="false" EmptyValueMessage="Time must be hh:mm." InvalidValueMessage="Time must be hh:mm." Text="*" CssClass="failureNotification" />
            </td>
            <td><asp:Label ID="lblTo2" runat="server" Text="To" AssociatedControlID="txtTo2" />:</td>
            <td>
                <asp:TextBox ID="txtTo2" runat="server" Columns="5" />
                <cc1:MaskedEditExtender ID="MaskedEditExtender7" runat="server" TargetControlID="txtTo2" Mask="99:99" MaskType="Time" />
                <cc1:MaskedEditValidator ID="MaskedEditExtenderValidator8" runat="server" ControlExtender="MaskedEditExtender7" ControlToValidate="txtTo2" ValidationGroup="EditShift"
                    IsValidEmpty="false" EmptyValueMessage="Time must be hh:mm." InvalidValueMessage="Time must be hh:mm." Text="*" CssClass="failureNotification" />
            </td>
            <td><asp:Label ID="lblAmount2" runat="server" Text="Amount (min)" AssociatedControlID="ddlAmount2" />:</td>
            <td><asp:DropDownList ID="ddlAmount2" runat="server" /></td>
            <td><asp:Label ID="lblBreak2" runat="server" Text="Mid Point (min)" AssociatedControlID="txtBreak2" />:</td>
            <td>
                <asp:TextBox ID="txtBreak2" runat="server" Columns="3" />
                <cc1:MaskedEditExtender ID="MaskedEditExtender8" runat="server" TargetControlID="txtBreak2" Mask="99" MaskType="None" />
                <cc1:MaskedEditValidator ID="MaskedEditValidator1" runat="server" ControlExtender="MaskedEditExtender8" ControlToValidate="txtBreak2" ValidationGroup="EditShift"
                    IsValidEmpty="true" EmptyValueMessage="Mid point must be a number of minutes." InvalidValueMessage="Mid point must be a number of minutes." Text="*" CssClass="failureNotification" />
            </td>
            <td>
                <%-- Value -1 disables the rule; the others are stored as its Round_Type. --%>
                <asp:RadioButtonList ID="rblTimeRoundType2" runat="server" RepeatDirection="Horizontal">
                    <asp:ListItem Text="Round Up" Value="1" />
                    <asp:ListItem Text="Round Down" Value="2" />
                    <asp:ListItem Text="Round to Mid Point" Value="3" />
                    <asp:ListItem Text="Disabled" Value="-1" Selected="True" />
                </asp:RadioButtonList>
            </td>
        </tr>
    </table>
</fieldset>
<asp:Button ID="btnUpdate" runat="server" Text="Update" ValidationGroup="EditShift" OnClick="btnUpdate_Click" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" />
</asp:Panel>
</asp:Content>
