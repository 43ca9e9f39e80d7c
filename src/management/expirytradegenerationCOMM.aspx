<%@ Page Language="C#" AutoEventWireup="true" CodeFile="expirytradegenerationCOMM.aspx.cs" Inherits="management_expirytradegenerationCOMM" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Expiry Trade Generation</title>
    <script type="text/javascript">
        function SignOff() { window.location = '/Login.aspx'; }
        function Page_Load() { }
        function show(id, on) { document.getElementById(id).style.display = on ? '' : 'none'; }
        function futalert(m) { alert(m); }
        function NORECORD(n) {
            if (n == 1 || n == 4) alert('No Record Found !');
            if (n == 2) alert('Rates for this date does not exists !');
            show('divExcel', false); show('divGrid', false); show('spnLoaded', false);
        }
        function display(n) {
            if (n == 1) show('divExcel', true);
            if (n == 2) alert('Trade Generated Successfully !');
            if (n == 3) show('divGrid', true);
            if (n != 2) show('spnLoaded', true);
        }
        function tabindexset(id, m) { display(3); alert(m); var t = document.getElementById(id); t.focus(); t.select(); }
        function Filter() { show('divGrid', false); show('divFilter', true); }
        function ReceiveServerData(r) {
            if (r && r.split('~')[0] == 'Product') document.getElementById('HiddenField_Product').value = r.split('~')[1];
        }
        function lookup(box, search, done) {
            var x = new XMLHttpRequest(), l = document.getElementById('pick'), q = box.value;
            x.open('GET', '/management/SearchAjax.aspx?search=' + search + '&q=' + encodeURIComponent(q));
            x.onload = function () {
                if (box.value != q) return;
                l.innerHTML = ''; l.box = box; l.done = done;
                x.responseText.split('\n').forEach(function (r) { if (r) { var p = r.split('|'); l.add(new Option(p[1], p[0])); } });
                box.parentNode.appendChild(l); l.style.display = l.length ? '' : 'none';
            };
            x.send();
        }
        function pick(l) {
            var o = [].filter.call(l.options, function (o) { return o.selected; });
            l.box.value = o.map(function (o) { return o.text; }).join(', ');
            l.done(o);
        }
        function Underlying(o) {
            document.getElementById('rdbunderlyingsel').checked = true;
            if (o.length) CallServer('Product~' + o.map(function (o) { return o.value + ';' + o.text.replace(/[~,;]/g, ' '); }).join(','), '');
            else document.getElementById('HiddenField_Product').value = '';
        }
        function Picked(id, radio) {
            return function (o) { document.getElementById(radio).checked = true; document.getElementById(id).value = o.map(function (o) { return o.value; }).join(','); };
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <select id="pick" multiple="multiple" size="6" style="display:none" onchange="window.pick(this)"></select>
        <div id="divFilter">
            <table>
                <tr><td>Expiry Date</td><td><dxe:ASPxDateEdit ID="dtFor" runat="server" EditFormat="Custom" /></td></tr>
                <tr><td>Instrument</td><td>
                    <asp:DropDownList ID="ddlInstruType" runat="server">
                        <asp:ListItem Text="Futures" Value="0" /><asp:ListItem Text="Options" Value="1" />
                    </asp:DropDownList></td></tr>
                <tr><td>Generate</td><td>
                    <asp:DropDownList ID="ddlgeneratetype" runat="server">
                        <asp:ListItem Text="In The Money" Value="1" /><asp:ListItem Text="All" Value="2" />
                    </asp:DropDownList></td></tr>
                <tr><td>Underlying</td><td>
                    <asp:RadioButton ID="rdbunderlyingall" runat="server" GroupName="u" Text="All" Checked="True" />
                    <asp:RadioButton ID="rdbunderlyingsel" runat="server" GroupName="u" Text="Selected" />
                    <asp:TextBox ID="txtProduct" runat="server" onkeyup="lookup(this, 'OptUnderlying', Underlying)" />
                    <asp:HiddenField ID="HiddenField_Product" runat="server" /></td></tr>
                <tr><td>Option Type</td><td>
                    <asp:CheckBox ID="chkopttypecall" runat="server" Text="Call" Checked="True" />
                    <asp:CheckBox ID="chkopttypeput" runat="server" Text="Put" Checked="True" /></td></tr>
                <tr><td>Expiry</td><td>
                    <asp:RadioButton ID="rdbExpiryAll" runat="server" GroupName="e" Text="All" Checked="True" />
                    <asp:RadioButton ID="rdbExpirySel" runat="server" GroupName="e" Text="Selected" />
                    <asp:TextBox ID="txtExpiry" runat="server" onkeyup="lookup(this, 'OptExpiry', Picked('txtExpiry_hidden', 'rdbExpirySel'))" />
                    <asp:TextBox ID="txtExpiry_hidden" runat="server" style="display:none" /></td></tr>
                <tr><td>Scrip</td><td>
                    <asp:RadioButton ID="rdbScripAll" runat="server" GroupName="s" Text="All" Checked="True" />
                    <asp:RadioButton ID="rdbScripSel" runat="server" GroupName="s" Text="Selected" />
                    <asp:TextBox ID="txtScrip" runat="server" onkeyup="lookup(this, 'OptScrip', Picked('txtScrip_hidden', 'rdbScripSel'))" />
                    <asp:TextBox ID="txtScrip_hidden" runat="server" style="display:none" /></td></tr>
            </table>
            <asp:Button ID="btnGenerate" runat="server" Text="Generate" OnClick="btnGenerate_Click" />
            <asp:Button ID="btnShow" runat="server" Text="Show" OnClick="btnShow_Click" />
            <asp:Button ID="btnexcelopen" runat="server" Text="Excel" OnClick="btnexcelopen_Click" />
            <span id="spnLoaded" style="display:none">
                <asp:Button ID="btngeneratetrade" runat="server" Text="Generate Trades" OnClick="btngeneratetrade_Click" />
                <asp:Button ID="btnclose" runat="server" Text="Export" OnClick="btnclose_Click" />
            </span>
        </div>
        <div id="divExcel" style="display:none">
            <asp:DropDownList ID="cmbscrip" runat="server" />
            <asp:Button ID="btncancel" runat="server" Text="Cancel" OnClick="btncancel_Click" />
        </div>
        <div id="divGrid" style="display:none">
            <div id="display" runat="server"></div>
            <asp:Button ID="btntradeinsert1" runat="server" Text="Insert Trades" OnClick="btntradeinsert1_Click" />
            <asp:Button ID="btncancel1" runat="server" Text="Cancel" OnClick="btncancel1_Click" />
            <asp:GridView ID="grdtrade" runat="server" AutoGenerateColumns="False" ShowFooter="True"
                OnRowCreated="grdtrade_RowCreated" OnRowDataBound="grdtrade_RowDataBound">
                <FooterStyle BackColor="Navy" />
                <Columns>
                    <asp:TemplateField HeaderText="Client Name"><ItemTemplate>
                        <%# Eval("CLIENTNAME") %>
                        <asp:Label ID="lblCLIENTID" runat="server" Text='<%# Eval("CLIENTID") %>' style="display:none" />
                        <asp:Label ID="lblPRODUCTID" runat="server" Text='<%# Eval("PRODUCTID") %>' style="display:none" />
                    </ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="UCC" HeaderText="UCC" />
                    <asp:TemplateField HeaderText="Open Buy Qty"><ItemTemplate>
                        <asp:Label ID="lblBUYQTY" runat="server" Text='<%# Eval("BUYQTY") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="Open Sell Qty"><ItemTemplate>
                        <asp:Label ID="lblSELLQTY" runat="server" Text='<%# Eval("SELLQTY") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="EXC Qty"><ItemTemplate>
                        <asp:TextBox ID="txtEXCQTY" runat="server" Text='<%# Eval("EXCQTY") is DBNull ? "0" : Eval("EXCQTY") %>' AutoPostBack="True" OnTextChanged="txtEXCQTY_TextChanged" /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="ASN Qty"><ItemTemplate>
                        <asp:TextBox ID="txtASNQTY" runat="server" Text='<%# Eval("ASNQTY") is DBNull ? "0" : Eval("ASNQTY") %>' AutoPostBack="True" OnTextChanged="txtASNQTY_TextChanged" /></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
            <asp:Button ID="btntradeinsert2" runat="server" Text="Insert Trades" OnClick="btntradeinsert2_Click" />
            <asp:Button ID="btncancel2" runat="server" Text="Cancel" OnClick="btncancel2_Click" />
        </div>
    </form>
</body>
</html>
