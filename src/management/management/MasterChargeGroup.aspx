<%@ Page Language="C#" AutoEventWireup="true" CodeFile="MasterChargeGroup.aspx.cs" Inherits="management_MasterChargeGroup" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Charge Groups</title>
    <script type="text/javascript">
        function SignOff() { window.location = '/Login.aspx'; }
        function height() { }
        window.onload = function () {
            if (window.ChargeGroupGrid && ChargeGroupGrid.cpDelmsg) alert(ChargeGroupGrid.cpDelmsg);
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lblhdr" runat="server" Visible="False" /> Charge Groups</h3>
        <asp:HiddenField ID="hdType" runat="server" />
        <table>
            <tr>
                <td><a href="javascript:void(0)" onclick="ChargeGroupGrid.PerformCallback('s')">Filter</a></td>
                <td><asp:Button ID="btnFilter" runat="server" Text="Search" OnClick="btnSearch" /></td>
                <td><a href="javascript:void(0)" onclick="ChargeGroupGrid.PerformCallback('All')">Show All</a></td>
                <td>
                    <asp:DropDownList ID="cmbExport" runat="server" AutoPostBack="True" OnSelectedIndexChanged="cmbExport_SelectedIndexChanged">
                        <asp:ListItem Value="0">Export to</asp:ListItem>
                        <asp:ListItem Value="1">PDF</asp:ListItem>
                        <asp:ListItem Value="2">XLS</asp:ListItem>
                        <asp:ListItem Value="3">RTF</asp:ListItem>
                        <asp:ListItem Value="4">CSV</asp:ListItem>
                    </asp:DropDownList>
                </td>
            </tr>
        </table>
        <dxwgv:ASPxGridView ID="ChargeGroupGrid" runat="server" ClientInstanceName="ChargeGroupGrid" KeyFieldName="ChargeGroup_ID"
            DataSourceID="chargegroupDataSource" AutoGenerateColumns="False" OnCustomCallback="ChargeGroupGrid_CustomCallback"
            OnRowDeleting="ChargeGroupGrid_RowDeleting" OnCustomJSProperties="ChargeGroupGrid_CustomJSProperties">
            <Columns>
                <dxwgv:GridViewDataTextColumn FieldName="ChargeGroup_Type" Caption="Type" />
                <dxwgv:GridViewDataTextColumn FieldName="ChargeGroup_Code" Caption="Code" />
                <dxwgv:GridViewDataTextColumn FieldName="ChargeGroup_Name" Caption="Name" />
                <dxwgv:GridViewDataTextColumn FieldName="ChargeGroup_IsDefault" Caption="Default" />
                <dxwgv:GridViewCommandColumn Caption="Delete" ShowDeleteButton="True" />
            </Columns>
            <SettingsText ConfirmDelete="Do You Want To Delete This Record ???" />
        </dxwgv:ASPxGridView>
        <asp:SqlDataSource ID="chargegroupDataSource" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            ProviderName="System.Data.SqlClient" />
        <dxwgve:ASPxGridViewExporter ID="exporter" runat="server" GridViewID="ChargeGroupGrid" />
    </form>
</body>
</html>
