<%@ Page Language="C#" MasterPageFile="~/BelsaNixAccessManager/SiteAccessManager.Master" AutoEventWireup="true" CodeBehind="frmAccessGroup.aspx.cs"
    Inherits="ObraTra.BelsaNixAccessManager.frmAccessGroup" %>

<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Src="~/Account/MessageController.ascx" TagName="MessageController" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="SubHeadContent" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="SubMainContent" runat="server">
    <asp:Localize ID="Localize1" runat="server" Visible="false" Text="<%$ Resources:msg %>"></asp:Localize>
    <uc:MessageController ID="ucMessageBox" runat="server" Visible="false" />
    <div class="boxArea">
        <div class="boxTitle">
           <asp:Localize ID="Localize2" runat="server" Text="<%$ Resources:lblNewGroup %>"></asp:Localize>
        </div>
        <div class="boxContent">
            <table width="100%">
                <tr valign="top">
                    <td align="right">
                        <asp:Label ID="lblDepartment" runat="server" Text="<%$ Resources:lblDepartment %>"></asp:Label>:
                    </td>
                    <td width="210px">
                        <asp:DropDownList ID="ddlDepartment" CssClass="ddlDetail h20" runat="server" ValidationGroup="Detail">
                        </asp:DropDownList>
                    </td>
                    <td>
                        <asp:RequiredFieldValidator ID="DepartmentNameRequired" runat="server" ControlToValidate="ddlDepartment"
                            ValidationGroup="detail" Display="Dynamic" Text="<%$ Resources:reqDepartment %>"
                            CssClass="failureNotification" ToolTip="DepartmentName is required." />
                    </td>
                </tr>
                <tr>
                    <td align="right">
                        <asp:Label ID="lblGroupName" runat="server" Text="<%$ Resources:lblGroupName %>"></asp:Label>:
                    </td>
                    <td>
                        <asp:TextBox ID="txtGroupName" runat="server" CssClass="h20" ValidationGroup="detail"
                            Width="200px" MaxLength="100"></asp:TextBox>
                        <cc1:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" Enabled="True"
                            TargetControlID="txtGroupName" WatermarkCssClass="h20" WatermarkText="<%$ Resources:txtGroupWatermark %>">
                        </cc1:TextBoxWatermarkExtender>
                    </td>
                    <td>
                        <asp:RequiredFieldValidator ID="GroupNameRequired" runat="server" ControlToValidate="txtGroupName"
                            ValidationGroup="detail" Display="Dynamic" Text="<%$ Resources:reqGroupName %>"
                            CssClass="failureNotification" ToolTip="Group name is required." />
                    </td>
                </tr>
                <tr>
                    <td>
                    </td>
                    <td>
                        <asp:Button ID="btnAdd" runat="server" CssClass="buttonWB" OnClick="btnAdd_Click"
                            Text="<%$ Resources:btnAdd %>" ValidationGroup="detail" />
                    </td>
                    <td>
                    </td>
                </tr>
            </table>
        </div>
    </div>
    <div>
        <asp:GridView ID="gvGroups" runat="server" DataSourceID="objDataSourceGroup" Width="100%" AllowPaging="True" AutoGenerateColumns="False"
            CssClass="gridView" AllowSorting="True" ShowFooter="False" PagerSettings-Mode="NumericFirstLast"
            OnSorting="gvGroups_Sorting" OnRowCreated="gvGroups_RowCreated" 
            onrowupdating="gvGroups_RowUpdating" onrowdeleting="gvGroups_RowDeleting" 
            onrowdatabound="gvGroups_RowDataBound">
            <PagerStyle CssClass="gridPager" />
            <SelectedRowStyle CssClass="gridRowSelect" />
            <HeaderStyle CssClass="gridHeader" Font-Bold="True" Font-Names="Arial" ForeColor="#EFF3FB"
                HorizontalAlign="Center" />
            <AlternatingRowStyle CssClass="gridAlterRow" />
            <Columns>
                <asp:TemplateField HeaderText="<%$ Resources:gvGroupID %>" SortExpression="GroupID"
                    ShowHeader="True">
                    <ItemTemplate>
                        <asp:Label ID="lblGroupID" runat="server" Text='<%# Eval("GroupID") %>'></asp:Label>
                    </ItemTemplate>
                    <ItemStyle Width="0px" HorizontalAlign="Center" />
                </asp:TemplateField>

<asp:TemplateField HeaderText="<%$ Resources:gvDepartmentID %>" SortExpression="GroupID" ShowHeader="True"> <ItemTemplate> <asp:Label ID="lblDepartmentID" runat="server" Text='<%# Eval("DepartmentMap.DepartmentID") %>'></asp:Label> </ItemTemplate> <ItemStyle Width="0px" HorizontalAlign="Center" /> </asp:TemplateField>

                <asp:TemplateField HeaderText="<%$ Resources:gvGroupName %>" SortExpression="GroupName">
                    <ItemTemplate>
                        <asp:Label ID="lblGroupName" runat="server" Text='<%# Eval("GroupName") %>'></asp:Label>
                    </ItemTemplate>
                    <EditItemTemplate>
                        <asp:TextBox ID="gvEditGroupName" runat="server" Text='<%# Eval("GroupName") %>' CssClass="gridTextBox"></asp:TextBox>
                    </EditItemTemplate>
                    <ItemStyle Width="150px" HorizontalAlign="Left" />
                </asp:TemplateField>
                <asp:TemplateField HeaderText="<%$ Resources:gvDepartmentName %>" SortExpression="DepartmentName">
                    <ItemTemplate>
                        <asp:Label ID="lblDepartmentName" runat="server" Text='<%# Eval("DepartmentMap.DepartmentName") %>'></asp:Label>
                    </ItemTemplate>
                    <EditItemTemplate>
                        <asp:DropDownList ID="ddlEditDepartment" runat="server" SelectedValue='<%# Eval("DepartmentMap.DepartmentID") %>'
                            DataSourceID="objDataSourceEditDepartment" DataTextField="departmentDisplay"
                            DataValueField="departmentValue" CssClass="gridDropDownListLarge" Width="160px">
                        </asp:DropDownList>
                    </EditItemTemplate>
                    <ItemStyle Width="180px" HorizontalAlign="Left" />
                </asp:TemplateField>
                <asp:CommandField ButtonType="Link" ShowDeleteButton="True" ShowEditButton="True"
                    HeaderText="<%$ Resources:gvAction %>" ItemStyle-Width="180px" EditImageUrl="~/BelsaNixAccessManager/App_Resources/Edit.GIF"
                    DeleteImageUrl="~/BelsaNixAccessManager/App_Resources/Delete.GIF" CancelText="<%$ Resources:btnCancel %>"
                    EditText="<%$ Resources:btnUpdate %>" DeleteText="<%$ Resources:btnDelete %>" 
                    UpdateText="<%$ Resources:btnSave %>">
                    <ItemStyle Width="180px" />
                </asp:CommandField>
            </Columns>
        </asp:GridView>
    </div>
    <div>
        <asp:ObjectDataSource ID="objDataSourceGroup" runat="server"
            DeleteMethod="DeleteGroup" SelectMethod="GetAllGroupsByDeptID" TypeName="ObraTra.BelsaNixAccessManager.GroupClass"
            UpdateMethod="UpdateGroup" OnDeleting="objDataSourceGroup_Deleting" OnDeleted="objDataSourceGroup_Deleted"
            OnSelected="objDataSourceGroup_Selected" OnSelecting="objDataSourceGroup_Selecting"
            OnUpdating="objDataSourceGroup_Updating" OnUpdated="objDataSourceGroup_Updated">
            <DeleteParameters>
                <asp:Parameter Name="pGroupID" Type="Int32" />
                <asp:Parameter Name="pError" Type="Object" />
            </DeleteParameters>
            <UpdateParameters>
                <asp:Parameter Name="pGroupID" Type="Int32" />
                <asp:Parameter Name="pDepartmentID" Type="Int32" />
                <asp:Parameter Name="pGroupName" Type="String" />
                <asp:Parameter Name="pError" Type="Object" />
            </UpdateParameters>
        </asp:ObjectDataSource>
    </div>
    <div>
        <asp:ObjectDataSource ID="objDataSourceEditDepartment" runat="server" 
            TypeName="ObraTra.BelsaNixAccessManager.frmAccessGroup" 
            SelectMethod="GetEditDepartment"></asp:ObjectDataSource>
    </div>

</asp:Content>
