<%@ Page Title="Assign Schedules" Language="C#" MasterPageFile="~/BelsaNixReport/Site-Report.Master" AutoEventWireup="true"
    CodeBehind="frmEmpGrpSchCls.aspx.cs" Inherits="ObraTra.DorleVan.frmEmpGrpSchCls" %>

<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
<h2>Assign Schedules</h2>
<uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
<p>
    <asp:Label ID="lblGroupType" runat="server" Text="Group Type" AssociatedControlID="ddlGroupType" />:
    <asp:DropDownList ID="ddlGroupType" runat="server" AutoPostBack="true" OnDataBound="ddlGroupType_DataBound"
        OnSelectedIndexChanged="ddlGroupType_SelectedIndexChanged" />
    <asp:RequiredFieldValidator ID="groupTypeRequired" runat="server" ControlToValidate="ddlGroupType"
        ErrorMessage="Group type is required." Text="*" CssClass="failureNotification" />
</p>
<%-- Column order is read by the code: 0 selection, 1 hidden shift ID. All shifts are listed (no paging), since assigning replaces the group's schedule with the ticked rows. --%>
<div id="GridViewDIVUser" runat="server">
    <asp:GridView ID="gvShift" runat="server" AutoGenerateColumns="false" DataSourceID="objDataSourceShift"
        OnRowCreated="gvShift_RowCreated">
        <Columns>
            <asp:TemplateField>
                <HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate>
                <ItemTemplate><asp:CheckBox ID="chkGridview" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Shift_ID" HeaderText="ID" />
            <asp:BoundField DataField="Shift_Name" HeaderText="Shift Name" />
            <asp:BoundField DataField="Shift_Start" HeaderText="Start" DataFormatString="{0:HH:mm}" />
            <asp:BoundField DataField="Shift_End" HeaderText="End" DataFormatString="{0:HH:mm}" />
        </Columns>
    </asp:GridView>
</div>
<asp:ObjectDataSource ID="objDataSourceShift" runat="server" TypeName="ObraTra.DorleVan.ShiftClass"
    SelectMethod="GetAllShifts" OnSelecting="objDataSourceShift_Selecting" OnSelected="objDataSourceShift_Selected" />
<asp:Button ID="btnAssign" runat="server" Text="Assign" OnClick="btnAssign_Click" />
</asp:Content>
