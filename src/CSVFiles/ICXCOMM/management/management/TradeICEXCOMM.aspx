<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TradeICEXCOMM.aspx.cs" Inherits="management_TradeICEXCOMM" %>
<script runat="server">
    protected void Page_PreRender(object sender, EventArgs e)
    {
        rptPages.DataSource = new int[int.Parse("0" + TotalPages.Value)];
        rptPages.DataBind();
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>ICEX Commodity Trade Process</title>
    <script type="text/javascript">
        function Disable(x) {
            var ids = x == 'P' ? ['lnkFirst', 'lnkPrev'] : ['lnkNext', 'lnkLast'];
            for (var i = 0; i < ids.length; i++) document.getElementById(ids[i]).style.visibility = 'hidden';
        }
        function ChangeRowColorgrid(id, count) {
            for (var i = 0; i < count; i++) {
                var r = document.getElementById('row' + i);
                if (r) r.style.backgroundColor = '';
            }
            document.getElementById(id).style.backgroundColor = '#ffe4b5';
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:GridView ID="grdTradeProcess" runat="server" AllowPaging="True" PageSize="5" OnRowCreated="grdTradeProcess_RowCreated">
            <PagerSettings Visible="False" />
        </asp:GridView>
        <asp:LinkButton ID="lnkFirst" runat="server" Text="First" CommandName="First" OnCommand="NavigationLink_Click" />
        <asp:LinkButton ID="lnkPrev" runat="server" Text="Prev" CommandName="Prev" OnCommand="NavigationLink_Click" />
        <asp:Repeater ID="rptPages" runat="server">
            <ItemTemplate><asp:LinkButton ID="lnkPage" runat="server" Text='<%# Container.ItemIndex + 1 %>' CommandName='<%# Container.ItemIndex %>' OnCommand="NavigationLink_Click" /> </ItemTemplate>
        </asp:Repeater>
        <asp:LinkButton ID="lnkNext" runat="server" Text="Next" CommandName="Next" OnCommand="NavigationLink_Click" />
        <asp:LinkButton ID="lnkLast" runat="server" Text="Last" CommandName="Last" OnCommand="NavigationLink_Click" />
        <asp:HiddenField ID="CurrentPage" runat="server" />
        <asp:HiddenField ID="TotalPages" runat="server" />
        <br />
        <asp:Button ID="btndefault" runat="server" Text="Default" OnClick="btndefault_Click" />
        <asp:Button ID="btnremaining" runat="server" Text="Remaining" OnClick="btnremaining_Click" />
        <asp:Button ID="btncancel" runat="server" Text="Cancel" OnClick="btncancel_Click" />
    </form>
</body>
</html>
