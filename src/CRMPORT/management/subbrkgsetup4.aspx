<%@ Page Language="C#" AutoEventWireup="true" CodeFile="subbrkgsetup4.aspx.cs" Inherits="management_subbrkgsetup4" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Sub-Brokerage Detail</title>
    <style type="text/css">td[style*="inline"] { display: table-cell !important; }</style>
    <script type="text/javascript">
        if (parent == window && !window.editwin) editwin = window;
        if (!window.opener) opener = { PopulateGrid: function () { } };
        function SignOff() { window.location = '/Login.aspx'; }
        function combo(n) { return document.getElementsByName(n)[0]; }
        function show(ids, on) { for (var i = 0; i < ids.length; i++) document.getElementById(ids[i]).style.display = on ? 'inline' : 'none'; }
        function Page_Load(seg) {
            combo('ddlbrokeragefor').onchange = function () { show(['td_prdid', 'td_prdidtxt'], this.value != '1'); };
            combo('ddlapplfor').onchange = function () { show(['td_appentity', 'td_appentitytxt'], this.value != '1'); };
        }
        function lookup(box, search, extra) {
            var x = new XMLHttpRequest(), l = document.getElementById('pick'), q = box.value;
            x.open('GET', '/management/SearchAjax.aspx?search=' + search + '&q=' + encodeURIComponent(q) + (extra || ''));
            x.onload = function () {
                if (box.value != q) return;
                l.innerHTML = ''; l.box = box;
                x.responseText.split('\n').forEach(function (r) { if (r) { var p = r.split('|'); l.add(new Option(p[1], p[0])); } });
                box.parentNode.appendChild(l); l.style.display = l.length ? '' : 'none';
            };
            x.send();
        }
        function pick(l) { var o = l.options[l.selectedIndex]; l.box.value = o.text; document.getElementById(l.box.id + '_hidden').value = o.value; l.style.display = 'none'; }
        function CallAjax(box, search, e) { lookup(box, search); }
        function CallAjaxAppEntity(box, search, e) { lookup(box, search, '&type=' + combo('ddlapplfor').value); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <select id="pick" size="6" style="display:none" onchange="window.pick(this)"></select>
        <table>
            <tr><td>Client</td><td><asp:Label ID="lblClientName" runat="server" /> [<asp:Label ID="lblclientid" runat="server" />]</td></tr>
            <tr><td>Market Segment</td><td><dxe:ASPxComboBox ID="ddlmarketseg" runat="server"><Items><dxe:ListEditItem Text="All" Value="1" /></Items></dxe:ASPxComboBox></td></tr>
            <tr><td>Instrument Type</td><td><dxe:ASPxComboBox ID="ddlinstrumenttype" runat="server"><Items><dxe:ListEditItem Text="All" Value="1" /></Items></dxe:ASPxComboBox></td></tr>
            <tr><td>Brokerage For</td><td><dxe:ASPxComboBox ID="ddlbrokeragefor" runat="server"><Items><dxe:ListEditItem Text="All" Value="1" /><dxe:ListEditItem Text="Specific Instrument" Value="2" /></Items></dxe:ASPxComboBox></td></tr>
            <tr><td id="td_prdid" runat="server" style="display:none">Product</td>
                <td id="td_prdidtxt" runat="server" style="display:none"><asp:TextBox ID="txtproductid" runat="server" /><asp:TextBox ID="txtproductid_hidden" runat="server" style="display:none" /></td></tr>
            <tr><td>Brokerage Type</td><td><dxe:ASPxComboBox ID="ddlbrokeragetype" runat="server"><Items><dxe:ListEditItem Text="Delivery" Value="1" /><dxe:ListEditItem Text="Square-Off" Value="2" /></Items></dxe:ASPxComboBox></td></tr>
            <tr><td>Transaction Type</td><td><dxe:ASPxComboBox ID="ddltransttype" runat="server"><Items><dxe:ListEditItem Text="Buy" Value="1" /><dxe:ListEditItem Text="Sell" Value="2" /><dxe:ListEditItem Text="Both" Value="3" /></Items></dxe:ASPxComboBox></td></tr>
            <tr><td>Calculate On</td><td><dxe:ASPxComboBox ID="ddlcalculateon" runat="server"><Items><dxe:ListEditItem Text="Market Price" Value="1" /><dxe:ListEditItem Text="Trade Value" Value="4" /></Items></dxe:ASPxComboBox></td></tr>
            <tr><td>Flat Amount</td><td><asp:TextBox ID="txtflatamt" runat="server" />
                <dxe:ASPxComboBox ID="ddlflatper" runat="server"><Items><dxe:ListEditItem Text="Per Unit" Value="1" /><dxe:ListEditItem Text="Per Trade" Value="2" /></Items></dxe:ASPxComboBox></td></tr>
            <tr><td>Rate</td><td><asp:TextBox ID="txtrate" runat="server" /></td></tr>
            <tr><td>Minimum</td><td><asp:TextBox ID="txtminamt" runat="server" />
                <dxe:ASPxComboBox ID="ddlminper" runat="server"><Items><dxe:ListEditItem Text="Per Unit" Value="1" /><dxe:ListEditItem Text="Per Trade" Value="2" /></Items></dxe:ASPxComboBox></td></tr>
            <tr><td>Maximum</td><td><asp:TextBox ID="txtmaxamt" runat="server" />
                <dxe:ASPxComboBox ID="ddlmaxper" runat="server"><Items><dxe:ListEditItem Text="Per Unit" Value="1" /><dxe:ListEditItem Text="Per Trade" Value="2" /></Items></dxe:ASPxComboBox></td></tr>
            <tr><td>Applicable For</td><td><dxe:ASPxComboBox ID="ddlapplfor" runat="server"><Items><dxe:ListEditItem Text="All Clients" Value="1" /><dxe:ListEditItem Text="Specific Client" Value="2" /><dxe:ListEditItem Text="Specific Group" Value="3" /></Items></dxe:ASPxComboBox></td></tr>
            <tr><td id="td_appentity" runat="server" style="display:none">App. Entity</td>
                <td id="td_appentitytxt" runat="server" style="display:none"><asp:TextBox ID="txtappentity" runat="server" /><asp:TextBox ID="txtappentity_hidden" runat="server" style="display:none" /></td></tr>
            <tr><td></td><td><asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" /> <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" /></td></tr>
        </table>
    </form>
</body>
</html>
