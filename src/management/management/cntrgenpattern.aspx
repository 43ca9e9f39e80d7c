<%@ Page Language="C#" AutoEventWireup="true" CodeFile="cntrgenpattern.aspx.cs" Inherits="management_cntrgenpattern" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Contract Note Number Pattern</title>
    <script type="text/javascript">
        function SignOff() { window.location = '/Login.aspx'; }
        function height() { }
        function mode() { return document.getElementById('hdSave'); }
        function AddNew() { mode().value = 'SaveNew'; cbp.PerformCallback('AddNew'); }
        function EditRow(id) { mode().value = 'SaveOld~' + id; cbp.PerformCallback('Edit~' + id); }
        function DeleteRow(id) { if (confirm('Do You Want To Delete This Record ???')) { document.getElementById('hdRefresh').value = '1'; gridContract.PerformCallback('Delete~' + id); } }
        function Save() { var m = mode().value; if (m == '') return; mode().value = ''; document.getElementById('hdRefresh').value = '1'; cbp.PerformCallback(m); }
        window.onload = function () {
            document.getElementById('ASPxCallbackPanel1').style.display = mode().value == '' ? 'none' : '';
            var r = document.getElementById('hdRefresh');
            if (r.value == '1') { r.value = ''; gridContract.PerformCallback('r'); }
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Contract Note Number Pattern</h3>
        <asp:HiddenField ID="hdSave" runat="server" />
        <asp:HiddenField ID="hdRefresh" runat="server" />
        <table>
            <tr>
                <td><a href="javascript:void(0)" onclick="gridContract.PerformCallback('s')">Filter</a></td>
                <td><a href="javascript:void(0)" onclick="gridContract.PerformCallback('All')">Show All</a></td>
            </tr>
        </table>
        <dxwgv:ASPxGridView ID="gridContract" runat="server" ClientInstanceName="gridContract" KeyFieldName="CntrGenPattern_ID"
            DataSourceID="gridStatusDataSource" AutoGenerateColumns="False" OnCustomCallback="gridStatus_CustomCallback">
            <Columns>
                <dxwgv:GridViewDataTextColumn FieldName="PatternType" Caption="Pattern Type" />
                <dxwgv:GridViewDataTextColumn FieldName="StartDate" Caption="Start Date" />
                <dxwgv:GridViewDataTextColumn FieldName="CntrGenPattern_StartNumber" Caption="Start Number" />
                <dxwgv:GridViewDataTextColumn FieldName="ReasetPatern" Caption="Reset" />
                <dxwgv:GridViewDataTextColumn FieldName="CntrGenPattern_ID" Caption="Edit">
                    <DataItemTemplate><a href="javascript:void(0)" onclick="EditRow('<%# Container.KeyValue %>')">Edit</a></DataItemTemplate>
                </dxwgv:GridViewDataTextColumn>
                <dxwgv:GridViewDataTextColumn FieldName="CntrGenPattern_ID" Caption="Delete">
                    <DataItemTemplate><a href="javascript:void(0)" onclick="DeleteRow('<%# Container.KeyValue %>')">Delete</a></DataItemTemplate>
                </dxwgv:GridViewDataTextColumn>
                <dxwgv:GridViewDataTextColumn Caption="Add New">
                    <HeaderTemplate><a href="javascript:void(0)" onclick="AddNew()">Add New</a></HeaderTemplate>
                    <DataItemTemplate></DataItemTemplate>
                </dxwgv:GridViewDataTextColumn>
            </Columns>
        </dxwgv:ASPxGridView>
        <asp:SqlDataSource ID="gridStatusDataSource" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            ProviderName="System.Data.SqlClient" />
        <dxcp:ASPxCallbackPanel ID="ASPxCallbackPanel1" runat="server" ClientInstanceName="cbp"
            OnCallback="ASPxCallbackPanel1_Callback" OnCustomJSProperties="ASPxCallbackPanel1_CustomJSProperties">
            <table>
                <tr><td>Pattern Type</td><td>
                    <asp:DropDownList ID="cmbType" runat="server">
                        <asp:ListItem Value="1">Branch + UCC</asp:ListItem>
                        <asp:ListItem Value="2">Branch + Client</asp:ListItem>
                    </asp:DropDownList></td></tr>
                <tr><td>Start Date</td><td><dxe:ASPxDateEdit ID="txtTranDate" runat="server" EditFormat="Custom" /></td></tr>
                <tr><td>Start Number</td><td><asp:TextBox ID="txtContent" runat="server" /></td></tr>
                <tr><td>Reset</td><td>
                    <asp:DropDownList ID="cmbReset" runat="server">
                        <asp:ListItem Value="F">Financial Year</asp:ListItem>
                        <asp:ListItem Value="C">Calender Year</asp:ListItem>
                    </asp:DropDownList></td></tr>
                <tr><td></td><td><input type="button" value="Save" onclick="Save()" /></td></tr>
            </table>
        </dxcp:ASPxCallbackPanel>
    </form>
</body>
</html>
