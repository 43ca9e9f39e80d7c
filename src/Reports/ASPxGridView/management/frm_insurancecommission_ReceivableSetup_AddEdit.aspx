<%@ Page Language="C#" AutoEventWireup="true" CodeFile="frm_insurancecommission_ReceivableSetup_AddEdit.aspx.cs" Inherits="management_frm_insurancecommission_ReceivableSetup_AddEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Insurance Commission Receivable Set-up</title>
    <script type="text/javascript">
        function $(id) { return document.getElementById(id); }
        function lookup(box, search, after) {
            var x = new XMLHttpRequest(), l = $('pick'), q = box.value;
            x.open('GET', '/management/SearchAjax.aspx?search=' + search + '&q=' + encodeURIComponent(q));
            x.onload = function () {
                if (box.value != q) return;
                l.innerHTML = ''; l.box = box; l.after = after;
                x.responseText.split('\n').forEach(function (r) { if (r) { var p = r.split('|'); l.add(new Option(p[1], p[0])); } });
                box.parentNode.appendChild(l); l.style.display = l.length ? '' : 'none';
            };
            x.send();
        }
        function pick(l) { var o = l.options[l.selectedIndex]; l.box.value = o.text; $(l.box.id + '_hidden').value = o.value; l.style.display = 'none'; if (l.after) l.after(o.value); }
        function CallTdsAccount(box, search, e) { lookup(box, search); }
        function show_Scheme(box, search, e) { lookup(box, search, function (id) { cmbTrailCommissionClab.PerformCallback(id); }); }
        function cb(p) { ASPxCallbackPanel1.PerformCallback(p); }
        function slabs() { return '~' + $('<%= TextBox1.ClientID %>').value + '~' + $('<%= TextBox2.ClientID %>').value; }
        function SaveDetail() { var id = $('detailId').value; $('detailId').value = ''; cb(id ? 'UpdateOld~' + id + slabs() : 'AddNew' + slabs()); }
        function EditRow(id) { $('detailId').value = id; cb('Edit~' + id); }
        function DeleteRow(id) { if (confirm('Do you want to delete this record?')) { $('detailId').value = ''; cb('Delete~' + id); } }
        function Blank() { $('detailId').value = ''; cb('blnkForm'); }
        function Pahe_Load() { $('detail').style.display = $('<%= GridAdd.ClientID %>').value == 'Add' ? 'none' : ''; }
        window.onload = function () {
            var last = window.ASPxCallbackPanel1 ? ASPxCallbackPanel1.cpLast : '';
            $('<%= tr3.ClientID %>').style.display = window.cmbTrailCommissionClab && cmbTrailCommissionClab.cpCmbCall == 'T' ? '' : 'none';
            if (last && last.indexOf('N~') == 0) alert(last.substring(2));
            if (last == 'Y' && !$('detailId').value) BrokerageDetailGrid.PerformCallback('');
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <select id="pick" size="6" style="display:none" onchange="window.pick(this)"></select>
        <input type="hidden" id="detailId" name="detailId" value="<%: Request.Form["detailId"] %>" />
        <asp:HiddenField ID="GridAdd" runat="server" />
        <asp:HiddenField ID="mainEntryID" runat="server" />
        <asp:HiddenField ID="InsurenceComp" runat="server" />
        <table>
            <tr><td>Company</td><td><asp:Label ID="lblCompany" runat="server" /></td><td>Insurer</td><td><asp:Label ID="lblInsurerComp" runat="server" /></td></tr>
            <tr><td>ORC Company</td><td><asp:TextBox ID="txtORCcompany" runat="server" /><asp:TextBox ID="txtORCcompany_hidden" runat="server" style="display:none" /></td>
                <td>Applicable TDS</td><td><asp:TextBox ID="txtApplicableTDS" runat="server" /><asp:TextBox ID="txtApplicableTDS_hidden" runat="server" style="display:none" /></td></tr>
            <tr><td>Service Tax</td><td><asp:DropDownList ID="DropDownTax" runat="server"><asp:ListItem Text="Yes" Value="Y" /><asp:ListItem Text="No" Value="N" /></asp:DropDownList></td>
                <td>Effective From</td><td><dxe:ASPxDateEdit ID="Effectivefrom" runat="server" EditFormat="Custom" EditFormatString="dd-MM-yyyy" /></td></tr>
            <tr><td></td><td><asp:Button ID="btnsave" runat="server" Text="Save" OnClick="btnsave_Click" /></td></tr>
        </table>
        <div id="detail">
            <dxwgv:ASPxGridView ID="BrokerageDetailGrid" runat="server" ClientInstanceName="BrokerageDetailGrid" KeyFieldName="InsCommissionDetail_ID" AutoGenerateColumns="False" OnCustomCallback="BrokerageDetailGrid_CustomCallback">
                <Columns>
                    <dxwgv:GridViewDataTextColumn FieldName="product" Caption="Product" />
                    <dxwgv:GridViewDataTextColumn FieldName="mode" Caption="Premium Mode" />
                    <dxwgv:GridViewDataTextColumn FieldName="Type" Caption="Business Type" />
                    <dxwgv:GridViewDataTextColumn FieldName="InsCommissionDetail_UpfrontRate" Caption="Upfront Rate" />
                    <dxwgv:GridViewDataTextColumn FieldName="InsCommissionDetail_UpfrontSlab" Caption="Upfront Slab" />
                    <dxwgv:GridViewDataTextColumn FieldName="InsCommissionDetail_ORCRate" Caption="ORC Rate" />
                    <dxwgv:GridViewDataTextColumn FieldName="InsCommissionDetail_ORCSlab" Caption="ORC Slab" />
                    <dxwgv:GridViewDataTextColumn FieldName="InsCommissionDetail_ID" Caption="Action"><DataItemTemplate><a href="javascript:void(0)" onclick="EditRow('<%# Container.KeyValue %>')">Edit</a> <a href="javascript:void(0)" onclick="DeleteRow('<%# Container.KeyValue %>')">Delete</a></DataItemTemplate></dxwgv:GridViewDataTextColumn>
                </Columns>
            </dxwgv:ASPxGridView>
            <dxcp:ASPxCallbackPanel ID="ASPxCallbackPanel1" runat="server" ClientInstanceName="ASPxCallbackPanel1" OnCallback="ASPxCallbackPanel1_Callback" OnCustomJSProperties="ASPxCallbackPanel1_CustomJSProperties">
                <table>
                    <tr><td>Product</td><td><asp:TextBox ID="txtproduct" runat="server" /><asp:TextBox ID="txtproduct_hidden" runat="server" style="display:none" /></td>
                        <td>Premium Mode</td><td><dxe:ASPxComboBox ID="cmbPremiumMode" runat="server"><Items><dxe:ListEditItem Text="Monthly" Value="M" /><dxe:ListEditItem Text="Quarterly" Value="Q" /><dxe:ListEditItem Text="Half-Yearly" Value="H" /><dxe:ListEditItem Text="Yearly" Value="Y" /><dxe:ListEditItem Text="Any" Value="A" /></Items></dxe:ASPxComboBox></td>
                        <td>Business Type</td><td><dxe:ASPxComboBox ID="cmbBusinessType" runat="server"><Items><dxe:ListEditItem Text="Individual-Resident" Value="I" /><dxe:ListEditItem Text="Corporate" Value="C" /><dxe:ListEditItem Text="Trust" Value="T" /><dxe:ListEditItem Text="Individual-Non Resident" Value="N" /><dxe:ListEditItem Text="Any" Value="A" /></Items></dxe:ASPxComboBox></td></tr>
                    <tr id="Commission" runat="server"><td>Upfront Rate</td><td><asp:TextBox ID="txtCommissionRate" runat="server" /> or slab <asp:TextBox ID="TextBox1" runat="server" /><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="javascript:ASPxPopupControl1.Show()" Text="?" /></td>
                        <td>S.Tax on Upfront</td><td><asp:TextBox ID="txtStaxCommission" runat="server" /></td>
                        <td>Top-up Rate</td><td><asp:TextBox ID="txtTopUpCommRate" runat="server" /></td></tr>
                    <tr><td>ORC Rate</td><td><asp:TextBox ID="txtORCrate" runat="server" /> or slab <asp:TextBox ID="TextBox2" runat="server" /><asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="javascript:ASPxPopupControl1.Show()" Text="?" /></td>
                        <td>S.Tax on ORC</td><td><asp:TextBox ID="txtServieceTax" runat="server" /></td></tr>
                    <tr id="tr3" runat="server"><td>Trail Commission Slab</td><td><dxe:ASPxComboBox ID="cmbTrailCommissionClab" runat="server" ClientInstanceName="cmbTrailCommissionClab" OnCallback="cmbTrailCommissionClab_Callback" OnCustomJSProperties="cmbTrailCommissionClab_CustomJSProperties" /></td></tr>
                    <tr><td>Special From</td><td><dxe:ASPxDateEdit ID="deivefrom" runat="server" EditFormat="Custom" EditFormatString="dd-MM-yyyy" /></td>
                        <td>Special To</td><td><dxe:ASPxDateEdit ID="deriveto" runat="server" EditFormat="Custom" EditFormatString="dd-MM-yyyy" /></td></tr>
                </table>
                <a href="javascript:void(0)" onclick="SaveDetail()">Save Detail</a> <a href="javascript:void(0)" onclick="Blank()">Clear</a>
            </dxcp:ASPxCallbackPanel>
        </div>
        <dxpc:ASPxPopupControl ID="ASPxPopupControl1" runat="server" ClientInstanceName="ASPxPopupControl1" HeaderText="Slab">
            <ContentCollection><dxpc:PopupControlContentControl runat="server">Leave the rate empty to save the slab text instead. <a href="javascript:ASPxPopupControl1.Hide()">Close</a></dxpc:PopupControlContentControl></ContentCollection>
        </dxpc:ASPxPopupControl>
    </form>
</body>
</html>
