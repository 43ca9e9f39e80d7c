<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TradeIncentive.aspx.cs" Inherits="management_TradeIncentive" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Trade Incentive</title>
    <script type="text/javascript">
        function SignOff() { window.location = '/Login.aspx'; }
        function height() { }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Trade Incentive</h3>
        <table>
            <tr>
                <td><a href="javascript:void(0)" onclick="ServiceTaxGrid.PerformCallback('r')">Refresh</a></td>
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
        <dxwgv:ASPxGridView ID="ServiceTaxGrid" runat="server" ClientInstanceName="ServiceTaxGrid" KeyFieldName="TradeIncentive_ID"
            DataSourceID="ServiceTaxDataSource" AutoGenerateColumns="False" OnCustomCallback="ServiceTaxGrid_CustomCallback"
            OnCustomJSProperties="ServiceTaxGrid_CustomJSProperties" OnCommandButtonInitialize="ServiceTaxGrid_CommandButtonInitialize">
            <Columns>
                <dxwgv:GridViewDataTextColumn FieldName="TradeIncentive_DateFrom" Caption="Date From" />
                <dxwgv:GridViewDataTextColumn FieldName="TradeIncentive_DateTo" Caption="Date To" />
                <dxwgv:GridViewDataTextColumn FieldName="Product" Caption="Product" />
                <dxwgv:GridViewDataTextColumn FieldName="PrdType" Caption="Product Type" />
                <dxwgv:GridViewDataTextColumn FieldName="TrdType" Caption="Trade Type" />
                <dxwgv:GridViewDataTextColumn FieldName="Amount" Caption="Rate" />
                <dxwgv:GridViewDataTextColumn FieldName="TranType" Caption="Tran Type" />
                <dxwgv:GridViewDataTextColumn FieldName="Exchange" Caption="Exchange" />
                <dxwgv:GridViewDataTextColumn FieldName="currency" Caption="Currency" />
                <dxwgv:GridViewDataTextColumn FieldName="r" Caption="Charge Group" />
                <dxwgv:GridViewDataTextColumn FieldName="ddd" Caption="Segment" />
                <dxwgv:GridViewCommandColumn Caption="Delete" ShowDeleteButton="True" />
            </Columns>
            <SettingsText ConfirmDelete="Do You Want To Delete This Record ???" />
        </dxwgv:ASPxGridView>
        <asp:SqlDataSource ID="ServiceTaxDataSource" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            ProviderName="System.Data.SqlClient" DeleteCommand="delete from Config_TradeIncentive where TradeIncentive_ID=@TradeIncentive_ID">
            <DeleteParameters><asp:Parameter Name="TradeIncentive_ID" /></DeleteParameters>
        </asp:SqlDataSource>
        <dxwgve:ASPxGridViewExporter ID="exporter" runat="server" GridViewID="ServiceTaxGrid" />
    </form>
</body>
</html>
