<%@ Page Language="C#" AutoEventWireup="true" CodeFile="tradeentrycomm.aspx.cs" Inherits="management_tradeentrycomm" %>
<%@ Register TagPrefix="mono" Namespace="MonoFix" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Trade Entry</title>
    <script type="text/javascript">
        function SignOff() { window.location = '/Login.aspx'; }
        function Page_Load() { }
        function FnAlert(m) { alert(m); }
        function FnPopUp(id, mode) {
            document.getElementById('EditTradeId').innerHTML = id;
            document.getElementById('EditPopUp').style.display = 'block';
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <table>
            <tr>
                <td>Date</td>
                <td><dxe:ASPxDateEdit ID="DtFor" runat="server" EditFormat="Custom" /></td>
                <td><asp:Button ID="BtnShow" runat="server" Text="Show" OnClick="BtnShow_Click" /></td>
                <td><asp:Button ID="BtnExcel" runat="server" Text="Excel" OnClick="BtnExcel_Click" /></td>
            </tr>
        </table>
        <mono:TradeGridView ID="GrdTradeEntry" runat="server" AutoGenerateColumns="False" OnRowCommand="GrdTradeEntry_RowCommand"
            OnRowEditing="GrdTradeEntry_RowEditing" OnRowDeleting="GrdTradeEntry_RowDeleting">
            <Columns>
                <asp:BoundField DataField="Name" HeaderText="Client" />
                <asp:BoundField DataField="ScripName" HeaderText="Scrip" />
                <asp:BoundField DataField="Flag" HeaderText="Buy/Sell" />
                <asp:BoundField DataField="Lots" HeaderText="Lots" />
                <asp:BoundField DataField="MarketRate" HeaderText="Market Rate" />
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandName="Edit" CommandArgument='<%# Eval("ComExchangeTrades_Id") %>' />
                        <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Delete" CommandArgument='<%# Eval("ComExchangeTrades_Id") %>'
                            OnClientClick="return confirm('Do You Want To Delete This Trade ?');" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </mono:TradeGridView>
        <div id="EditPopUp" style="display:none">Edit trade <span id="EditTradeId"></span></div>
    </form>
</body>
</html>
