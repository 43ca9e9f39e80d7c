<%@ Page Language="C#" AutoEventWireup="true" CodeFile="frmProductComDerivativeDetails.aspx.cs" Inherits="management_frmProductComDerivativeDetails" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Commodity Derivative Contracts</title>
    <script type="text/javascript">
        function cb(p) { ASPxCallbackPanel1.PerformCallback(p); }
        function SaveNew() { var l = document.getElementById('<%= txtTradingLot.ClientID %>').value; cb(isNaN(l) ? 'ValidationFailed' : 'Add_Save'); }
        function ExpiryType() {
            var rolling = document.getElementById('<%= ddlExpiryType.ClientID %>').value == '2';
            document.getElementById('fixedDates').style.display = rolling ? 'none' : '';
        }
        window.onload = function () {
            var p = window.ASPxCallbackPanel1;
            if (p && p.cpExpiryTypeRolling == '2') document.getElementById('<%= ddlExpiryType.ClientID %>').value = '2';
            ExpiryType();
            var r = document.getElementById('<%= hdRefresh.ClientID %>');
            if (r.value == '1') { r.value = ''; gridDerivativesDetails.PerformCallback(''); }
            if (p && p.cpIsInsert) { alert(p.cpIsInsert); if (p.cpIsInsert == 'Successfully Saved') gridDerivativesDetails.PerformCallback(''); }
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="hdnProductID" runat="server" />
        <asp:HiddenField ID="hdRefresh" runat="server" />
        <asp:SqlDataSource ID="sqlDerivativeDetail" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>" ProviderName="System.Data.SqlClient" />
        <asp:SqlDataSource ID="sqlUOM" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>" ProviderName="System.Data.SqlClient" SelectCommand="select UOM_ID, UOM_ShortName from Master_UOM order by UOM_ID" />
        <dxwgv:ASPxGridView ID="gridDerivativesDetails" runat="server" ClientInstanceName="gridDerivativesDetails" KeyFieldName="Commodity_ProductSeriesID" DataSourceID="sqlDerivativeDetail"
            AutoGenerateColumns="False" OnCustomCallback="gridDerivativesDetails_CustomCallback" OnCustomJSProperties="gridDerivativesDetails_CustomJSProperties">
            <Columns>
                <dxwgv:GridViewDataTextColumn FieldName="Commodity_Exchange" Caption="Exchange" />
                <dxwgv:GridViewDataTextColumn FieldName="Commodity_TickerSymbol" Caption="Ticker Symbol" />
                <dxwgv:GridViewDataTextColumn FieldName="Commodity_Identifier" Caption="Identifier" />
                <dxwgv:GridViewDataTextColumn FieldName="Commodity_TradingLot" Caption="Trading Lot" />
                <dxwgv:GridViewDataTextColumn FieldName="TShortName" Caption="Unit" />
                <dxwgv:GridViewDataTextColumn FieldName="Commodity_StrikePrice" Caption="Strike Price" />
                <dxwgv:GridViewDataTextColumn FieldName="Commodity_ExpiryDate" Caption="Expiry" />
                <dxwgv:GridViewDataTextColumn FieldName="Assayer_Name" Caption="Assayer" />
                <dxwgv:GridViewDataTextColumn FieldName="WareHouse_Name" Caption="Warehouse" />
                <dxwgv:GridViewDataTextColumn FieldName="Commodity_ProductSeriesID" Caption="Edit"><DataItemTemplate><a href="javascript:void(0)" onclick="cb('Edit~<%# Container.KeyValue %>')">Edit</a></DataItemTemplate></dxwgv:GridViewDataTextColumn>
            </Columns>
        </dxwgv:ASPxGridView>
        <a href="javascript:void(0)" onclick="cb('Add')">Add</a>
        <dxcp:ASPxCallbackPanel ID="ASPxCallbackPanel1" runat="server" ClientInstanceName="ASPxCallbackPanel1" OnCallback="ASPxCallbackPanel1_Callback">
            <asp:HiddenField ID="hdnID" runat="server" />
            <table>
                <tr><td>Product</td><td><asp:TextBox ID="txtProductName" runat="server" Enabled="false" /></td>
                    <td>Exchange</td><td><asp:DropDownList ID="ddlExchange" runat="server" /></td></tr>
                <tr><td>Ticker Symbol</td><td><asp:TextBox ID="txtTickerSymbol" runat="server" /></td>
                    <td>Ticker Code</td><td><asp:TextBox ID="txtTickerCode" runat="server" /></td></tr>
                <tr><td>Trading Lot</td><td><asp:TextBox ID="txtTradingLot" runat="server" /><asp:DropDownList ID="ddlTradingUnit" runat="server" DataSourceID="sqlUOM" DataTextField="UOM_ShortName" DataValueField="UOM_ID" /></td>
                    <td>Delivery Lot</td><td><asp:TextBox ID="txtDeliveryLot" runat="server" /><asp:DropDownList ID="ddlDeliveryUnit" runat="server" DataSourceID="sqlUOM" DataTextField="UOM_ShortName" DataValueField="UOM_ID" /></td></tr>
                <tr><td>Quote Lot</td><td><asp:TextBox ID="txtQuoteLot" runat="server" /><asp:DropDownList ID="ddlQuoteUnit" runat="server" DataSourceID="sqlUOM" DataTextField="UOM_ShortName" DataValueField="UOM_ID" /></td>
                    <td>Strike Price</td><td><asp:TextBox ID="txtStrikePrice" runat="server" /></td></tr>
                <tr><td>Price Tick</td><td><asp:TextBox ID="txtPriceTick" runat="server" /></td>
                    <td>Assayer</td><td><asp:DropDownList ID="ddlAssayerName" runat="server" /></td></tr>
                <tr><td>Warehouse</td><td><asp:DropDownList ID="ddlWareHouse" runat="server" /></td>
                    <td>Effective Date</td><td><dxe:ASPxDateEdit ID="dtpEffectivedate" runat="server" EditFormat="Custom" EditFormatString="dd-MM-yyyy" /></td></tr>
                <tr><td>Conversion</td><td><asp:TextBox ID="txtCommodityNumerator" runat="server" /> / <asp:TextBox ID="txtDenominator" runat="server" /></td>
                    <td>Price</td><td><asp:TextBox ID="txtPriceNumerator" runat="server" /> / <asp:TextBox ID="txtPriceDenominator" runat="server" /></td></tr>
                <tr><td>Expiry Type</td><td><asp:DropDownList ID="ddlExpiryType" runat="server" onchange="ExpiryType()"><asp:ListItem Text="Fixed" Value="1" /><asp:ListItem Text="Rolling" Value="2" /></asp:DropDownList></td></tr>
                <tbody id="fixedDates">
                <tr><td>Expiry Date</td><td><dxe:ASPxDateEdit ID="dtpExpiryDate" runat="server" EditFormat="Custom" EditFormatString="dd-MM-yyyy" /></td></tr>
                <tr><td>Contract Start</td><td><dxe:ASPxDateEdit ID="dtpContractStartDate" runat="server" EditFormat="Custom" EditFormatString="dd-MM-yyyy" /></td>
                    <td>Contract End</td><td><dxe:ASPxDateEdit ID="dtpContractEndDate" runat="server" EditFormat="Custom" EditFormatString="dd-MM-yyyy" /></td></tr>
                <tr><td>Tender Start</td><td><dxe:ASPxDateEdit ID="dtpTenderStartDate" runat="server" EditFormat="Custom" EditFormatString="dd-MM-yyyy" /></td>
                    <td>Tender End</td><td><dxe:ASPxDateEdit ID="dtpTenderEndDate" runat="server" EditFormat="Custom" EditFormatString="dd-MM-yyyy" /></td></tr>
                <tr><td>Delivery Start</td><td><dxe:ASPxDateEdit ID="dtpDeliveryStartDate" runat="server" EditFormat="Custom" EditFormatString="dd-MM-yyyy" /></td>
                    <td>Delivery End</td><td><dxe:ASPxDateEdit ID="dtpDeliveryEndDate" runat="server" EditFormat="Custom" EditFormatString="dd-MM-yyyy" /></td></tr>
                </tbody>
            </table>
            <a href="javascript:void(0)" onclick="SaveNew()">Save New</a>
            <a href="javascript:void(0)" onclick="document.getElementById('<%= hdRefresh.ClientID %>').value = '1'; cb('Save')">Save Changes</a>
        </dxcp:ASPxCallbackPanel>
    </form>
</body>
</html>
